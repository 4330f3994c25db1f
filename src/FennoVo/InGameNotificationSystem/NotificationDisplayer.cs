/*
 * Shows one notification as a Text inside a CanvasGroup by tweening the group's alpha with
 * DOTween, using timings from a NotificationConfigs asset. Callers call Init first, then chain
 * their hold interval and Hide onto the sequence that Show returns, and wait GetTotalTime seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace FennoVo.InGameNotificationSystem
{
    public class NotificationDisplayer : MonoBehaviour, INotificationDisplayer
    {
        public Text textObject;
        public CanvasGroup canvasGroup;
        public NotificationConfigs displayerConfigs;
        public bool startHidden = true;
        
        public Notification Notification { get; private set; }
        
        private void Awake()
        {
            if (startHidden)
            {
                canvasGroup.alpha = 0;
            }
        }

        public void Init(Notification notification)
        {
            textObject.text = notification.NotificationText;
            Notification = notification;
        }

        public virtual Sequence Show()
        {
            var sequence = DOTween.Sequence();

            sequence.Append(canvasGroup.DOFade(1, displayerConfigs.showAnimDuration)
                .SetEase(displayerConfigs.fadeInEase));

            return sequence;
        }

        public virtual Sequence Hide()
        {
            var sequence = DOTween.Sequence();
            sequence.Append(canvasGroup.DOFade(0, displayerConfigs.hideAnimDuration)
                .SetEase(displayerConfigs.fadeOutEase));

            return sequence;
        }

        /// <summary>
        /// Seconds from the start of Show to the end of Hide, e.g. 1 s fade-in + 1 s fade-out + 2 s
        /// duration = 4; needs Init first, since it reads Notification.
        /// </summary>
        public virtual float GetTotalTime()
        {
            return displayerConfigs.showAnimDuration + displayerConfigs.hideAnimDuration + Notification.Duration;
        }

        public virtual void ResetDisplayer()
        {
            // Snaps alpha to zero at once, with no tween.
            canvasGroup.alpha = 0;
        }
    }
}
