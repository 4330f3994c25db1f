/*
 * Shrinks the top padding and spacing of the opponent's tile row in step with the tiles' height
 * once the row holds more than seven tiles, and restores the starting values otherwise. It reads
 * those starting values when the game starts and then reacts to each change of the AI player's
 * tiles.
 */
using UnityEngine;
using UnityEngine.UI;
using Dominoes.Gameplay;

[RequireComponent(typeof(HorizontalLayoutGroup))]
public class OpponentHandPaddingFixer : MonoBehaviour
{
    [SerializeField] int minTopPadding = 115;
    HorizontalLayoutGroup hLayout;
    float initialSpacing;
    float initialTileHeight;
    float initialTopPadding;    
    GameObject tilePrefab;

    void Start()
    {
        GameEventExposer.OnGameStarted += Init;
    }

    void OnDestroy()
    {
        GameEventExposer.OnGameStarted -= Init;
    }

    private void Init()
    {
        hLayout = GetComponent<HorizontalLayoutGroup>();
        initialTopPadding = hLayout.padding.top;
        initialSpacing = hLayout.spacing;
        initialTileHeight = 200;
		
		GameManager.Instance.AiPlayer.tilesChanged += OnTilesChanged;
    }

    void OnTilesChanged(int tileCount)
    {
        if (transform.childCount > 7)
        {
            // Scale is the first tile's height over the 200 unit reference. Example: a height of
            // 150 gives 0.75, so a top padding of 160 becomes 120 and a spacing of 20 becomes 15.
            // Values are only lowered here, and padding stays at or above minTopPadding.
            var scale = transform.GetChild(0).GetComponent<RectTransform>().rect.height / initialTileHeight;
            var topPad = Mathf.FloorToInt(initialTopPadding * scale);
            var spacing = Mathf.FloorToInt(initialSpacing * scale);
            if (topPad < initialTopPadding)
            {
                if (minTopPadding > topPad)
                {
                    topPad = minTopPadding;
                    hLayout.padding.top = topPad;
                }
                else
                {
                    hLayout.padding.top = topPad;
                }
                
            }
            if (spacing < initialSpacing)
            {
                hLayout.spacing = spacing;
            }
        }
        else
        {
            hLayout.padding.top = (int) initialTopPadding;
            hLayout.spacing = initialSpacing;
        }
    }
}
