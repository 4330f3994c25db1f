/*
 * Makes the back key press this object's Button: when chosen as handler, it sends the Button a
 * submit event, which fires its click like a tap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ellavik.Interaction.BackButton
{
	[RequireComponent(typeof(Button))]
	public class BackButtonConnector : BackButtonHandler
	{
		/// <summary>
		/// Shared by all connectors and looked up only once.
		/// </summary>
		private static EventSystem eventSystem;

		private void Awake()
		{
			if (eventSystem == null)
			{
				eventSystem = FindObjectOfType<EventSystem>();
			}
		}

		protected override void HandleBackButtonClicked()
		{
			var baseEventData = new BaseEventData(eventSystem);
			var button = GetComponent<Button>();
			ExecuteEvents.Execute(button.gameObject, baseEventData, ExecuteEvents.submitHandler);
		}
	}
}
