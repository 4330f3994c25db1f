/*
 * Asset of DOTween settings that NotificationDisplayer reads when it builds its fade tweens and
 * sums its total display time.
 */
using UnityEngine;
using DG.Tweening;

namespace FennoVo.InGameNotificationSystem
{
    [CreateAssetMenu(fileName = "NotificationConfigs", menuName = "Configs/NotificationConfigs")]
    public class NotificationConfigs : ScriptableObject
    {
        [Header("Show Animation Settings")]
        public Ease showAnimEase = Ease.Linear;
        /// <summary>
        /// Seconds, used for the fade-in and counted in GetTotalTime.
        /// </summary>
        public float showAnimDuration = 1f;
        [Header("Hide Animation Settings")]
        public Ease hideAnimEase = Ease.Linear;
        public float hideAnimDuration = 1f;
        [Header("Fade Settings")]
        public Ease fadeInEase = Ease.Linear;
        public Ease fadeOutEase = Ease.Linear;
    }
}
