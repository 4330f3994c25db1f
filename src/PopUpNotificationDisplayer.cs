/*
 * Slides a pop-up notification between a resting anchor and an offset above it. Awake settles the
 * anchor, Show tweens up by moveVector.y from it and Hide tweens back to it, and each returns a
 * DOTween sequence that callers can extend.
 */
using DG.Tweening;
using FennoVo.InGameNotificationSystem;
using UnityEngine;

[RequireComponent(typeof(NotificationQueue))]
public class PopUpNotificationDisplayer : NotificationDisplayer
{
	#region Private Vars

	[SerializeField] private RectTransform anchorPoint;
	[SerializeField] private Vector2 moveVector;

	#endregion

	private void Awake()
	{
		// Without an anchor one is made where the object starts, so the pop-up returns there.
		if (anchorPoint == null)
		{
			anchorPoint = new GameObject(name + "Anchor", typeof(RectTransform)).GetComponent<RectTransform>();
			anchorPoint.SetParent(transform.parent, false);
			anchorPoint.position = transform.position;
			return;
		}
		// When an anchor is given, the pop-up starts at it, so Show and Hide both measure from the
		// same point.
		gameObject.GetComponent<RectTransform>().position = anchorPoint.position;
	}

	#region Actions

	public override Sequence Show()
	{
		base.Show();

		var anim = DOTween.Sequence();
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
