/*
 * Cycles the child displayers of its object as a log: each Log call reuses the first child, moves
 * it to the end of the sibling order when its show starts, holds it for the notification's
 * duration, hides it, and yields until the displayer's total time has passed.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace FennoVo.InGameNotificationSystem
{
    [DisallowMultipleComponent]
    public class NotificationLogger : MonoBehaviour
    {
        private List<NotificationDisplayer> logDisplayers;
        private float timer;
        private IEnumerator timerAction;
        private Coroutine timerCoroutine;

        /**
         * Log the given notification into the container
         */
        public IEnumerator Log(Notification notification)
        {
            // Because child 0 is moved last when shown, the next call picks the displayer shown
            // least recently.
            var displayer = transform.GetChild(0).GetComponent<LogNotificationDisplayer>();
            displayer.Init(notification);
            displayer.Show().PrependCallback(() =>
                    { displayer.transform.SetSiblingIndex(transform.childCount - 1); })
                .AppendInterval(displayer.Notification.Duration).OnComplete(() =>
                {
                    displayer.Hide();
                });
            yield return new WaitForSeconds(displayer.GetTotalTime());
        }

        /**
         * Hide all notifications without animation
         */
        public void ResetLogger()
        {
            foreach (var notificationDisplayer in logDisplayers)
            {
                notificationDisplayer.ResetDisplayer();
            }
        }

        /**
         * Initialize log displayers
         */
        private void Awake()
        {
            // Cached once, so displayers added later are not reset by ResetLogger.
            logDisplayers = GetComponentsInChildren<NotificationDisplayer>().ToList();
        }
    }
}
