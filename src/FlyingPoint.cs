/*
 * Shows a "+points" label that pops in at an anchored position, waits, flies to a world position
 * and shrinks away, all as one DOTween sequence. Init stores the start, target, points and total
 * duration and places the hidden label. The caller sets TimeRatio, the three eases and the auto
 * flags, then calls Play.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FlyingPoint : MonoBehaviour
{
    [SerializeField] RectTransform rect;
    [SerializeField] private Text pointsText;

    public Vector3 InitPosition { get; set; }
    public Vector3 TargetPosition { get; set; }
    public int Points { get; private set; }
    public float Duration { get; private set; }
    /// <summary>
    /// Components are fractions of Duration: x is the pop-in, w the hold, y the move and z the
    /// shrink. Example: Duration 2 and (0.25, 0.5, 0.25, 0) give 0.5 s, 0 s, 1 s and 0.5 s.
    /// </summary>
    public Vector4 TimeRatio { get; set; }
    public bool AutoReset { get; set; }
    public bool AutoDestroy { get; set; }
    public Ease BirthEase { get; set; }
    public Ease MoveEase { get; set; }
    public Ease DeathEase { get; set; }

    void Awake()
    {
        transform.localScale = Vector3.zero;
    }

    public void Init(Vector3 initPosition, Vector3 targetPosition, int points, float duration)
    {
        InitPosition = initPosition;
        TargetPosition = targetPosition;
        Points = points;
        Duration = duration;

        Setup(InitPosition, Points);
    }

    public void Play(Action callBack = null)
    {
        var sequence = DOTween.Sequence();

        sequence.Append(transform.DOScale(1f, Duration * TimeRatio.x).SetEase(BirthEase));
        sequence.AppendInterval(TimeRatio.w * Duration);
        // DOMove works in world space, while Init placed the label by anchored position, so
        // TargetPosition is a world position.
        sequence.Append(transform.DOMove(TargetPosition, Duration * TimeRatio.y).SetEase(MoveEase));
        sequence.Append(transform.DOScale(0f, Duration * TimeRatio.z).SetEase(DeathEase));
        sequence.AppendCallback(() => callBack?.Invoke());

        if (AutoReset)
        {
            sequence.OnComplete(ResetThis);
        }
        if (AutoDestroy)
        {
            sequence.OnComplete(() => Destroy(this.gameObject));
        }       
    }

    private void ResetThis()
    {
        rect.anchoredPosition = InitPosition;
        pointsText.text = "";
        transform.localScale = Vector3.zero;
    }

    private void Setup(Vector3 initPos, int points)
    {
        rect.anchoredPosition = initPos;
        pointsText.text = "+" + points.ToString();
        transform.localScale = Vector3.zero;
    }
}
