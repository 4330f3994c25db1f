/*
 * Wraps notifications in coroutines. Each Notify method builds a Notification from a preset in
 * notificationValues and yields the display routine, so callers can wait for it to finish. AI
 * skips use a separate simple notification; the others use the logger.
 * NotifyRoundingMultipleToFive starts its own coroutine and returns at once.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class InGameNotifications : MonoBehaviour
{
    [SerializeField] private FennoVo.InGameNotificationSystem.NotificationLogger notificationLogger;
    [SerializeField] private SimpleNotification aiSimpleNotification;
    [SerializeField] private FennoVo.InGameNotificationSystem.NotificationValues notificationValues;

    Coroutine delayedTurnNotifyCoroutine;

    private void ResetNotifications()
    {
    }

    public IEnumerator NotifyRoundEnd()
    {
        yield return notificationLogger.Log(
            new FennoVo.InGameNotificationSystem.Notification(notificationValues.RoundEnded));
    }

    public IEnumerator NotifyPlayerSkip()
    {
        yield return notificationLogger.Log(
            new FennoVo.InGameNotificationSystem.Notification(notificationValues.PlayerSkipsTurn));
    }

    public IEnumerator NotifyAiSkip()
    {
        yield return aiSimpleNotification.Notify(
            new FennoVo.InGameNotificationSystem.Notification(notificationValues.AISkipsTurn));
    }

    public IEnumerator NotifyGameLocked()
    {
        yield return notificationLogger.Log(
            new FennoVo.InGameNotificationSystem.Notification(notificationValues.GameLocked));
    }

    public void NotifyRoundingMultipleToFive()
    {
        StartCoroutine(notificationLogger.Log(
            new FennoVo.InGameNotificationSystem.Notification(notificationValues.RoundingMultipleOf5)));
    }

    public void Reset()
    {
        // Completes and kills every running DOTween tween in the game, not only notification ones,
        // before clearing both displays.
        DOTween.KillAll(true);
        notificationLogger.ResetLogger();
        aiSimpleNotification.ResetNotification();
    }
}
