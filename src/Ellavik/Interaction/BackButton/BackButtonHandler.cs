/*
 * Routes the back key to one handler at a time. One hidden monitor object, made by the first
 * handler's Awake, checks each frame for Escape being released, which Unity also reports for the
 * Android back button, and then calls InvokeReceiver. Enabled handlers sit in a shared list sorted
 * by priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ellavik.Interaction.BackButton
{
	public abstract class BackButtonHandler : MonoBehaviour
	{
		private class BackButtonMonitor : MonoBehaviour
		{
			public event Action OnBackButtonClicked = delegate { };

			public static BackButtonMonitor Create()
			{
				return new GameObject("BackButtonMonitor", typeof(BackButtonMonitor)).GetComponent<BackButtonMonitor>();
			}

			private void Update()
			{
				if (Input.GetKeyUp(KeyCode.Escape))
				{
					OnBackButtonClicked();
				}
			}
		}

		private static readonly List<BackButtonHandler> receivers = new List<BackButtonHandler>();
		private static BackButtonMonitor monitor;
		[SerializeField] private int priority;

		protected abstract void HandleBackButtonClicked();

		private static int Compare(BackButtonHandler a, BackButtonHandler b)
		{
			return a.priority.CompareTo(b.priority);
		}

		private static void InvokeReceiver()
		{
			if (receivers.Count > 0)
			{
				// Last means highest priority: with handlers at 0 and 5 enabled, only the 5 one
				// reacts; equal priorities have no fixed order.
				receivers.Last().HandleBackButtonClicked();
			}
		}
		
		private void OnEnable()
		{
			Activate();
		}

		private void OnDisable()
		{
			Deactivate();
		}

		private void Activate()
		{
			receivers.Add(this);
			receivers.Sort(Compare);
		}

		private void Deactivate()
		{
			receivers.Remove(this);
		}

		private void Awake()
		{
			if (monitor == null)
			{
				monitor = BackButtonMonitor.Create();
				monitor.OnBackButtonClicked += InvokeReceiver;
			}
		}
	}
}
