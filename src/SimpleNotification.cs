/*
 * Plays one notification through a displayer as a coroutine. It initialises the displayer, shows
 * it, holds for the notification's duration, then hides it, while the coroutine waits for the
 * displayer's total time.
 */
using DG.Tweening;
using FennoVo.InGameNotificationSystem;
using System.Collections;
using UnityEngine;

public class SimpleNotification : MonoBehaviour
{
	#region Private
	[SerializeField]
	private NotificationDisplayer notificationDisplayer;
	#endregion

	#region Public Methods

	public IEnumerator Notify(Notification notification)
	{
		notificationDisplayer.Init(notification);
		notificationDisplayer.Show().AppendInterval(notificationDisplayer.Notification.Duration).OnComplete(() => notificationDisplayer.Hide());
		yield return new WaitForSeconds(notificationDisplayer.GetTotalTime());
	}

	public void ResetNotification()
	{
		notificationDisplayer.ResetDisplayer();
	}

	#endregion
}
