/*
 * Represents one half of a domino. Tile.Init calls Init, which stores the pip value and parent,
 * marks the half available, picks the pip sprite for its value, builds connection points from the
 * serialized Top or Bot type, and clears the highlight. Highlight methods change the highlight
 * image's alpha through DOTween. HighlightAllFivesPoints also plays the particle and schedules a
 * fade-out. GetBasePoint returns the normalized pivot position for a line's turn.
 */
using DG.Tweening;
using SELNOMEX.Utils;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Dominoes.Board
{
    public class TileSide : MonoBehaviour
    {
        [SerializeField] private TileSideTypeEnum type;

        [SerializeField] private Image image = null;

        [SerializeField] private Image highLightImg;
        
        [SerializeField] private ParticleSystem particle;
        
        [SerializeField] private HintPoint hintPoint;


        private Color highlightInitialColor;

        public ConnectionPoints ConnectPoints { get; private set; }




        public LineType LineType { get; set; }
        public int Value { get; private set; }
        /// <summary>
        /// Set true by Init; Tile's AvailableSide, AvailableSides and GetConnectableSide filter on
        /// it.
        /// </summary>
        public bool IsAvailable { get; set; }

        public TileSideTypeEnum Type { get => type; }

        public Tile ParentTile { get; set; }

        public TileSide ConnectedTileSide { get; set; }

        public ParticleSystem Particle => particle;
        public HintPoint HintPoint => hintPoint;

        public void Init(int value, Tile parentTile)
        {
            Value = value;
            ParentTile = parentTile;
            LineType = LineType.None;

            IsAvailable = true;

            // The sprite list is indexed by pip value, so it needs an entry for every value dealt;
            // a zero side is drawn fully transparent.
            image.sprite = GameData.Instance.tilePipsSprites[value];
            image.color = value == 0 ? Color.clear : Color.white;

            SetUpConnectionPoints();
            UnHighlight();
        }

        public void Highlight()
        {
            // A zero-duration fade sets alpha to 0.7 at once.
            highLightImg.DOFade(.7f, .0f);
        }
        
        public void UnHighlight()
        {
            highLightImg.DOFade(.0f, .0f);
        }

        /// <summary>
        /// Fades in over the particle duration while the coroutine starts fading out halfway
        /// through. With a duration of 2 s, the fade-in runs 0–2 s and a 1 s fade-out starts at 1
        /// s, so both tweens overlap on the same image.
        /// </summary>
        public void HighlightAllFivesPoints()
        {
            highLightImg.DOFade(1.0f, particle.main.duration);
            particle.Play();
            CoroutineManager.StartCoroutine(UnHighlight(particle.main.duration / 2.0f));
        }
        
        /// <summary>
        /// Waits, then fades the highlight out over the same time it waited.
        /// </summary>
        private IEnumerator UnHighlight(float duration)
        {
            yield return new WaitForSeconds(duration);
            highLightImg.DOFade(.0f, duration);
        }

        /// <summary>
        /// Same choice as Tile's non-double branch, but returns only the position.
        /// </summary>
        public Vector2 GetBasePoint(Line line)
        {
            if (line.IsTurn)
            {
                switch (line.TurnType)
                {
                    case TurnEnum.LEFT:
                        {
                            return ConnectPoints.Left.Position;
                        }
                    case TurnEnum.RIGHT:
                        {
                            return ConnectPoints.Right.Position;
                        }
                    default:
                        Debug.LogError("Undefined Turn Type");
                        return ConnectPoints.Left.Position;
                }
            }

            return ConnectPoints.Up.Position;
        }

        /// <summary>
        /// Top points sit in the upper half, with left and right at y 0.75. Bot points are
        /// mirrored: Up at y 0, Left at x 1 and Right at x 0, so each side's Up is the outer end of
        /// the tile. Directions are the same for both.
        /// </summary>
        private void SetUpConnectionPoints()
        {
            ConnectionPoints TopTilePoints = new ConnectionPoints()
            {
                Left = new PivotPoint()
                {
                    Position = new Vector2(.0f, .75f),
                    IsBusy = false,
                    Direction = Vector2.left
                },
                Up = new PivotPoint()
                {
                    Position = new Vector2(.5f, 1.0f),
                    IsBusy = false,
                    Direction = Vector2.up
                },
                Right = new PivotPoint()
                {
                    Position = new Vector2(1.0f, .75f),
                    IsBusy = false,
                    Direction = Vector2.right

                },
                Down = new PivotPoint()
                {
                    Position = new Vector2(.5f, .0f),
                    IsBusy = false,
                    Direction = Vector2.down
                }
            };

            ConnectionPoints BotTilePoints = new ConnectionPoints()
            {
                Left = new PivotPoint()
                {
                    Position = new Vector2(1.0f, .25f),
                    IsBusy = false,
                    Direction = Vector2.left
                },
                Up = new PivotPoint()
                {
                    Position = new Vector2(.5f, .0f),
                    IsBusy = false,
                    Direction = Vector2.up
                },
                Right = new PivotPoint()
                {
                    Position = new Vector2(.0f, .25f),
                    IsBusy = false,
                    Direction = Vector2.right

                },
                Down = new PivotPoint()
                {
                    Position = new Vector2(.5f, 1.0f),
                    IsBusy = false,
                    Direction = Vector2.down
                }
            };

            switch (Type)
            {
                case TileSideTypeEnum.Top:
                    ConnectPoints = TopTilePoints;
                    break;
                case TileSideTypeEnum.Bot:
                    ConnectPoints = BotTilePoints;
                    break;
                default:
                    // Any unknown type falls back to the top layout.
                    ConnectPoints = TopTilePoints;
                    break;
            }
        }
    }
}
