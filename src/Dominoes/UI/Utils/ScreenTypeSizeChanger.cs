/*
 * Scales the assigned RectTransform to the tablet or mobile value chosen by
 * ScreenManager.screenType each time it is enabled. A later change of screen type only takes
 * effect at the next enable.
 */
using UnityEngine;

namespace Dominoes.UI.Utils
{
    [RequireComponent(typeof(RectTransform))]
    public class ScreenTypeSizeChanger : MonoBehaviour
    {
        [SerializeField] private RectTransform rectTransform;

        [SerializeField] private Vector3 mobileScale = Vector3.one;
        [SerializeField] private Vector3 tabletScale = Vector3.one;

        private void OnEnable()
        {
            ApplyScale(ScreenManager.screenType);
        }

        private void ApplyScale(ScreenManager.ScreenType type)
        {
            rectTransform.localScale = type == ScreenManager.ScreenType.TABLET ? tabletScale : mobileScale;
        }
    }
}
