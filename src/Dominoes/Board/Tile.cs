/*
 * Models one domino on a UI board. Init stores the two TileSide children with their pip values
 * and, for doubles only, builds four edge connection points on the tile itself. GetBasePoint and
 * GetConnectPoint choose the normalized pivot point a tile attaches from; the choice depends on
 * whether the tile is a double, which of its left and right points are busy, and the line's turn
 * or type. Pivot helpers move the RectTransform pivot and read world positions. SetPivot also
 * records Direction from the resulting shift. BecomeOnBoard shrinks the tile back to the size
 * captured in Awake and removes its Interactable component.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dominoes.Gameplay;
using Dominoes.Utils;

namespace Dominoes.Board
{
    /// <summary>
    /// One domino on the board, built from two TileSide children. Init must run before
    /// TileSides, ValueVector, AvailableSide or Value-by-side lookups are used, since TileSides is
    /// empty until then.
    /// </summary>
    public class Tile : MonoBehaviour
    {
        [SerializeField] private RectTransform rectTransform;

        public RectTransform RectTransform => rectTransform;


        [SerializeField] private Image bgImg = null;

        [SerializeField] private Image mainImg = null;

        [SerializeField] private TileSide topTileSide = null;

        [SerializeField] private TileSide botTileSide = null;

        [SerializeField] private Tile3DEffects effect3D;

        public Image MainImg => mainImg;

        public Image BgImg => bgImg;
        /// <summary>
        /// Init fills this with the top side first and then the bottom side, so index 0 holds the
        /// top value. Each Init call appends both sides again.
        /// </summary>
        public List<TileSide> TileSides { get; } = new List<TileSide>();
        public bool IsFirst { get; set; }
        public bool IsSpinner { get; set; }
        public bool IsSpinnerActivated { get; set; } = false;
        public bool IsDouble { get; private set; }

        public ConnectionPoints DoubleConnectionPoints { get; private set; }


        /// <summary>
        /// Relies on the order set by Init: Init((3,5)) yields (3,5).
        /// </summary>
        public Vector2Int ValueVector => new Vector2Int(TileSides[0].Value, TileSides[1].Value);

        public int Value => TopSide.Value + BotSide.Value;
        public TileSide TopSide => topTileSide;
        public TileSide BotSide => botTileSide;

        /// <summary>
        /// First throws InvalidOperationException when no side is available.
        /// </summary>
        public TileSide AvailableSide => TileSides.First((side => side.IsAvailable));

        public List<TileSide> AvailableSides => TileSides.FindAll((side => side.IsAvailable));

        public int IndexInBitMask { get; set; }
        /// <summary>
        /// Captured in Awake and restored by BecomeOnBoard.
        /// </summary>
        public Vector2 InitialDeltaSize { get; private set; }
        public Vector2 Direction { get; set; }

        [SerializeField] private Interactable interactable;
        public Interactable Interactable => interactable;

        /// <summary>
        /// Becomes false once the Interactable destroyed in BecomeOnBoard is gone, because Unity
        /// compares destroyed components equal to null.
        /// </summary>
        public bool IsInteractable => Interactable != null;

        public Vector2 CenterPivot => new Vector2(.5f, .5f);

        public LineType LineType { get; set; }

        public Vector3 RotatedEulerAngle { get; set; }

        public Tile3DEffects Effect3D => effect3D;

        #region Events

        public event Action OnRotated;

        #endregion

        public virtual void Init(Vector2Int values)
        {
            // Only doubles get DoubleConnectionPoints, so that property stays null for other tiles
            // and the double branches must not be reached without it.
            IsDouble = values.x == values.y;
            if (IsDouble) SetUpDoubleConnectionPoints();
            topTileSide.Init(values.x, this);
            botTileSide.Init(values.y, this);
            TileSides.Add(topTileSide);
            TileSides.Add(botTileSide);
        }

        /// <summary>
        /// Records world position before and after the pivot move, so Direction reflects how far
        /// the reported position shifted.
        /// </summary>
        public void SetPivot(Vector2 newPivot)
        {
            Vector3 oldPosition = rectTransform.position;
            rectTransform.SetPivot(newPivot);
            SetDirection(oldPosition, rectTransform.position);
        }

        public PivotPoint GetBasePoint(LineType lineType)
        {
            return GetBasePoint(BoardStructure.GetLine(lineType));
        }

        /// <summary>
        /// For a double, a free Right point wins, then a free Left point; on turn lines these
        /// become Down or Up depending on turn direction. When both are busy, the line type
        /// decides, and UP_LEFT or DOWN_RIGHT use Up or Down only for a spinner. For other tiles,
        /// the available side's Left or Right point is used on turns and its Up point otherwise.
        /// </summary>
        public PivotPoint GetBasePoint(Line line)
        {
            if (IsDouble)
            {
                if (!DoubleConnectionPoints.Right.IsBusy)
                {
                    if (line.IsTurn)
                    {
                        if (line.TurnType != TurnEnum.LEFT)
                            return DoubleConnectionPoints.Down;

                        return DoubleConnectionPoints.Up;
                    }

                    return DoubleConnectionPoints.Right;
                }

                if (!DoubleConnectionPoints.Left.IsBusy)
                {
                    if (line.IsTurn)
                    {
                        if (line.TurnType != TurnEnum.LEFT)
                            return DoubleConnectionPoints.Up;

                        return DoubleConnectionPoints.Down;
                    }
                    return DoubleConnectionPoints.Left;
                }

                // Reached only when both Right and Left are busy on a double.
                switch (line.Type)
                {
                    case LineType.RIGHT_UP:
                    {
                        return DoubleConnectionPoints.Right;
                    }

                    case LineType.LEFT_DOWN:
                    {
                        return DoubleConnectionPoints.Left;
                    }

                    case LineType.UP_LEFT:
                    {
                        if (!IsSpinner)
                            return DoubleConnectionPoints.Left;

                        return DoubleConnectionPoints.Up;
                    }

                    case LineType.DOWN_RIGHT:
                    {
                        if (!IsSpinner)
                            return DoubleConnectionPoints.Right;

                        return DoubleConnectionPoints.Down;
                    }

                    default:
                        // An unknown line type is logged and falls back to Right.
                        Debug.LogError("Undefined Line Type");
                        return DoubleConnectionPoints.Right;
                }
            }

            // A non-double uses the first available side, so at least one side must still be
            // available.
            if (line.IsTurn)
            {
                switch (line.TurnType)
                {
                    case TurnEnum.LEFT:
                    {
                        return AvailableSide.ConnectPoints.Left;
                    }
                    case TurnEnum.RIGHT:
                    {
                        return AvailableSide.ConnectPoints.Right;
                    }
                    default:
                        Debug.LogError("Undefined Turn Type");
                        return AvailableSide.ConnectPoints.Left;
                }
            }

            return AvailableSide.ConnectPoints.Up;
        }

        /// <summary>
        /// The first tile attaches from a new centre point that is not stored, so its busy state is
        /// not tracked. A double always returns Right whether or not it is busy. Other tiles take
        /// the Up point of the first available side whose value matches, and throw when none
        /// matches.
        /// </summary>
        public PivotPoint GetConnectPoint(int value, TileSide tileSideToConnectTo)
        {
            if (IsFirst)
                return new PivotPoint { Position = CenterPivot, IsBusy = false };

            if (IsDouble)
                return DoubleConnectionPoints.Right;

            return AvailableSides.First(s => s.Value == value).ConnectPoints.Up;
        }

        /// <summary>
        /// Plays the placement sound, then fits the camera to this tile, then notifies the game
        /// manager.
        /// </summary>
        public void SetTile()
        {
            SoundManager.Instance.PlayPutTile();
            CameraAdjuster.instance.Adjust(this);
            GameManager.Instance.TileIsSet();
        }
        
        public void InvokeOnRotated()
        {
            OnRotated?.Invoke();
        }

        /// <summary>
        /// Unity fills the array with bottom-left, top-left, top-right and bottom-right corners.
        /// </summary>
        public Vector3[] GetWorldCorners()
        {
            var worldCorners = new Vector3[4];
            rectTransform.GetWorldCorners(worldCorners);
            return worldCorners;
        }

        public void HighLightDoubleAllFivePoints()
        {
            topTileSide.HighlightAllFivesPoints();
            botTileSide.HighlightAllFivesPoints();
        }

        public void HighLightDouble()
        {
            topTileSide.Highlight();
            botTileSide.Highlight();
        }

        /// <summary>
        /// Positions are normalized pivot coordinates at the middle of each edge, for example (0,
        /// 0.5) for the left edge, with each Direction pointing outward.
        /// </summary>
        private void SetUpDoubleConnectionPoints()
        {
            DoubleConnectionPoints = new ConnectionPoints()
            {
                Left = new PivotPoint()
                {
                    Position = new Vector2(.0f, .5f),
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
                    Position = new Vector2(1.0f, .5f),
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
        }

        public TileSide GetConnectableSide(int value)
        {
            // Throws when no available side carries the value.
            return TileSides.First(ts => ts.IsAvailable && ts.Value == value);
        }

        /// <summary>
        /// Moves the pivot to the right edge and then the left edge to measure squared distances to
        /// the other tile, then restores the pivot; this also overwrites Direction. Left is
        /// returned only when it is strictly nearer and free, so with right 4 and left 1 a free
        /// Left wins. Any other case returns Right even if Right is busy.
        /// </summary>
        public PivotPoint GetDoubleNearestBasePoint(Tile tile)
        {
            var oldPivot = rectTransform.pivot;
            
            SetPivot(DoubleConnectionPoints.Right.Position);
            var vRight = transform.position;
            
            SetPivot(DoubleConnectionPoints.Left.Position);
            var vLeft = transform.position;

            var distanceRight = Vector2.SqrMagnitude(vRight - tile.transform.position);
            var distanceLeft = Vector2.SqrMagnitude(vLeft - tile.transform.position);
            
            SetPivot(oldPivot);
            
            if (distanceRight > distanceLeft && !DoubleConnectionPoints.Left.IsBusy)
                return DoubleConnectionPoints.Left;

            return DoubleConnectionPoints.Right;
        }

        public void BecomeOnBoard()
        {
            if (IsInteractable)
            {
                // Tweens back to the Awake size over 80% of the put animation time.
                rectTransform.DOSizeDelta(InitialDeltaSize, GameData.Instance.PutAnimationTime * 0.8f);
                Interactable.IsActive = true;
                // IsActive is set before Destroy, since Destroy removes the component at frame
                // end.
                Destroy(Interactable);
            }
        }

        /// <summary>
        /// Unlike SetPivot, this restores the pivot and leaves Direction untouched.
        /// </summary>
        public Vector3 GetPivotPointWorldPosition(Vector3 newPivotPos)
        {
            var oldPivotPosition = rectTransform.pivot;
            rectTransform.SetPivot(newPivotPos);
            var worldPos = rectTransform.position;
            rectTransform.SetPivot(oldPivotPosition);
            return worldPos;
        }

        public void ResetPivot()
        {
            SetPivot(CenterPivot);
        }

        public void ResetRotation()
        {
            var rotation = Quaternion.FromToRotation(transform.position - (Vector3)topTileSide.ConnectPoints.Up.Position, Vector3.up);
            // A zero-duration tween applies the rotation at once.
            transform.DORotateQuaternion(rotation, 0);
        }
        
        private void Awake()
        {
            // Stores the prefab size before any tween changes it.
            InitialDeltaSize = rectTransform.sizeDelta;
        }

        private void SetDirection(Vector2 oldPosition, Vector2 newPosition)
        {
            // Old minus new: old (10,0) and new (12,0) give (-2,0). The debug line shows in the
            // Scene view for five seconds.
            Direction = oldPosition - newPosition;
            Debug.DrawLine(oldPosition, newPosition, Color.red, 5.0f);
        }
    }
}
