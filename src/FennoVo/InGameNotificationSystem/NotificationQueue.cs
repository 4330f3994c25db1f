using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SELNOMEX.Utils;
using UnityEngine;

namespace FennoVo.InGameNotificationSystem
{
    /**
     * Displays an in game notification queue on the screen.
     * Will only display the queue if the notification queue is not empty
     */
    [DisallowMultipleComponent]
    public class NotificationQueue : MonoBehaviour
    {
        /// <summary>
        /// Non-generic queue, so items are cast back to Notification on dequeue.
        /// </summary>
        private readonly Queue notificationQueue = new Queue();

        private NotificationDisplayer notificationDisplayer;
        /// <summary>
        /// Non-null while the dequeue loop runs; it keeps a second loop from starting.
        /// </summary>
        private IEnumerator dequeueEnumerator;

        private void Awake()
        {
            // The displayer must be on the same GameObject.
            notificationDisplayer = GetComponent<NotificationDisplayer>();
        }

        /**
         * Enqueue a new notification into notification queue
         */
        public void Enqueue(Notification notification)
        {
            notificationQueue.Enqueue(notification);

            // A notification added while the loop runs is picked up by that loop.
            if (dequeueEnumerator == null)
            {
                dequeueEnumerator = DequeueNotifications();
                CoroutineManager.StartCoroutine(dequeueEnumerator);
            }
        }

        /**
         * Display the notification text, for the amount of time given by notification
         */
        private IEnumerator DequeueNotifications()
        {
            while (notificationQueue.Count > 0)
            {
                var currentNotification = (Notification) notificationQueue.Dequeue();
                notificationDisplayer.Init(currentNotification);
                // Hide starts only after the fade in and the hold time.
                notificationDisplayer.Show().AppendInterval(currentNotification.Duration).OnComplete(() =>
                {
                    notificationDisplayer.Hide();
                });
                // Waiting the full time keeps the next Init from replacing text still on screen.
                yield return new WaitForSeconds(notificationDisplayer.GetTotalTime());
            }

            // Cleared so the next Enqueue starts a new loop.
            dequeueEnumerator = null;
        } 
    }
}
