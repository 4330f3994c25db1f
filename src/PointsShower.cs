/*
 * Pops up a "+points" label, flies it to the AI or human player's score area and shrinks it, then
 * puts it back where it started. The start is the anchored position it has at Awake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dominoes.Gameplay;
using Gameplay;
using System;

public class PointsShower : MonoBehaviour
{
    [SerializeField] RectTransform rect;
    [SerializeField] private Text pointsText;

    [SerializeField] private RectTransform humanPointsRect;
    [SerializeField] private RectTransform aiPointsRect;

    private Vector3 initialPosition;

    private void Awake()
    {
        initialPosition = rect.anchoredPosition;
        transform.localScale = Vector3.zero;
    }

    public void Show(int points, Player owner, Action callBack)
    {
        pointsText.text = "+" + points.ToString();
        var endPos = owner is AIPlayer ? aiPointsRect.position : humanPointsRect.position;

        var sequence = DOTween.Sequence();

        sequence.Append(transform.DOScale(1f, .5f).SetEase(Ease.InOutBack));        
        sequence.AppendInterval(1f);
        sequence.Append(transform.DOMove(endPos, .5f).SetEase(Ease.InCirc));
        // The callback runs after the move and before the shrink, 2 s into the 2.5 s sequence;
        // callBack must not be null.
        sequence.AppendCallback(() => callBack.Invoke());
        sequence.Append(transform.DOScale(0f, .5f).SetEase(Ease.InOutBack));
        sequence.OnComplete(ResetThis);
    }

    private void ResetThis()
    {
        rect.anchoredPosition = initialPosition;
        pointsText.text = "";
        transform.localScale = Vector3.zero;
    }
}
