/*
 * Raises the bottom edge of the board rectangle while a banner ad is shown and restores it when
 * the banner hides. It converts the banner's pixel height into canvas reference units.
 */
using UnityEngine;
using UnityEngine.UI;
using Ellavik.Ads;


public class BoardAreaControl : MonoBehaviour
{
    [SerializeField] private CanvasScaler canvasScaler;
    [SerializeField] private RectTransform boardRect;

    Vector2 initialOffset;

    private void Start()
    {
        // Captured before subscribing, so OnBannerHid always restores the starting edge.
        initialOffset = boardRect.offsetMin;
        BannerDisplayer.OnBannerShown += OnBannerShow;
        BannerDisplayer.OnBannerHid += OnBannerHid;
    }

    void OnBannerShow()
    {
        Vector2 newOffsetMin = boardRect.offsetMin;
        // For example, with a 100 px banner, reference height 1920 and screen height 960, the edge
        // rises by 100 * 1920 / 960 = 200 units above its starting value.
        newOffsetMin.y = initialOffset.y +
                 BannerDisplayer.CurrentBannerHeight *
                         canvasScaler.referenceResolution.y / Screen.height;

        Debug.Log("Banner Size:" + BannerDisplayer.CurrentBannerHeight);
        boardRect.offsetMin = newOffsetMin;
    }

    void OnBannerHid()
    {
        boardRect.offsetMin = initialOffset;
    }

    private void OnDestroy()
    {
        BannerDisplayer.OnBannerShown -= OnBannerShow;
        BannerDisplayer.OnBannerHid -= OnBannerHid;
    }
}
