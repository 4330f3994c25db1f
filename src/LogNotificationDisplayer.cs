/*
 * Tweens the displayer up by half of a new notification's height (80 gives 40) over the show
 * duration.
 */
using DG.Tweening;
using FennoVo.InGameNotificationSystem;
using UnityEngine;

public class LogNotificationDisplayer : NotificationDisplayer
{
	#region Layouting

	public void MoveUpBy(float newNotificationHeight)
	{
		transform.DOMoveY(transform.position.y + newNotificationHeight / 2, displayerConfigs.showAnimDuration);
	}

	#endregion
}
