using DG.Tweening;
using FennoVo.InGameNotificationSystem;
using UnityEngine;

/// <summary>
/// Slides from the anchor point up by moveVector.y on show and back to the anchor on hide.
/// </summary>
[RequireComponent(typeof(NotificationQueue))]
public class PopUpNotificationDisplayer : NotificationDisplayer
{
	#region Private Vars

	[SerializeField] private RectTransform anchorPoint;
	[SerializeField] private Vector2 moveVector;

	#endregion

	private void Awake()
	{
		// Without an anchor the object anchors to itself, so the pop-up returns to where it
		// started.
		if (anchorPoint == null)
		{
			anchorPoint = gameObject.GetComponent<RectTransform>();
			return;
		}
		// Snaps to the anchor so Hide's target matches the starting position.
		gameObject.GetComponent<RectTransform>().position = anchorPoint.position;
	}

	#region Actions

	public override Sequence Show()
	{
		base.Show();

		var anim = DOTween.Sequence();
		// Only the Y component of moveVector is used.
		anim.Append(gameObject.transform.DOMoveY(anchorPoint.position.y + moveVector.y,
			displayerConfigs.showAnimDuration).SetEase(displayerConfigs.showAnimEase));

		return anim;
	}
	public override Sequence Hide()
	{
		base.Hide();

		var anim = DOTween.Sequence();
		anim.Append(gameObject.transform.DOMoveY(anchorPoint.position.y ,
			displayerConfigs.hideAnimDuration).SetEase(displayerConfigs.hideAnimEase));

		return anim;
	}

	#endregion
}
