/*
 * Pans the main orthographic camera with a one-finger drag and zooms it with a two-finger pinch
 * over a board sprite. Start caches the camera, a pan limit taken from the board size, a maximum
 * size and a pixel-to-world factor, and it listens to the hand's tile selection and to orientation
 * changes. Update acts only when manualAdjust is set. Both panning and zooming go through
 * MoveCamera, which clamps the position to a square around the board centre. An orientation change
 * doubles or halves the maximum size and resets the zoom to half of it.
 */
using Dominoes.Board;
using Dominoes.Gameplay;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Dominoes
{
    public class CameraManager : MonoBehaviour
    {
        /// <summary>
        /// Singleton reference. Awake keeps the first instance and destroys the component on any
        /// later one.
        /// </summary>
        public static CameraManager instance;

        [SerializeField] SpriteRenderer board;
        [SerializeField] Hand hand;

        float initialCameraSize = 5f;
        new Camera camera;
        /// <summary>
        /// Set and cleared by the hand's selection events. While it is true, drags stop panning and
        /// pinches stop zooming.
        /// </summary>
        bool isHoldingTile = false;
        bool isMoving = false;
        float maxPosition = 0f;
        float maxSize = 0f;
        /// <summary>
        /// World units per screen pixel, set in Start and used to turn finger movement into camera
        /// movement.
        /// </summary>
        float screenCoef = 0f;
        float startScale = 1f;
        Vector3 startPosition;

        [SerializeField]
        bool manualAdjust;

        void Awake()
        {
            if (instance == null) { instance = this; }
            else { Destroy(this); }
        }

        void Start()
        {
            camera = Camera.main;
            initialCameraSize = camera.orthographicSize;
            hand.onTileSelected += tile => isHoldingTile = true;
            hand.onTileDeselected += tile => isHoldingTile = false;
            OrientationManager.Instance.onOrientationChange += OrientationChange;

            var boardSize = camera.WorldToScreenPoint(board.sprite.bounds.size);
            var boardToWorld = camera.ScreenToWorldPoint(new Vector3(boardSize.x - 2 * Screen.width, boardSize.y - 2 * Screen.height, 0)) / 2;
            // The smaller axis offset becomes one symmetric limit, which MoveCamera applies to
            // both x and y.
            this.maxPosition = Mathf.Min(Mathf.Abs(boardToWorld.x), Mathf.Abs(boardToWorld.y));
            // The zoom range runs from a quarter of maxSize to all of it, so it starts as twice
            // the opening size.
            this.maxSize = camera.orthographicSize * 2;
            // World distance from the camera centre to the right screen edge, divided by half the
            // screen width. In landscape it is also scaled by height over width.
            this.screenCoef = (camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).x - camera.transform.position.x) / (0.5f * Screen.width);
            if (!OrientationManager.Instance.IsPortrait) { this.screenCoef *= (float)Screen.height / Screen.width; }
        }

        public void ResetCamera()
        {
            transform.position = new Vector3(board.transform.position.x, board.transform.position.y, -15);
            camera.orthographicSize = initialCameraSize;
            // This assignment sets the final size. Right after Start it equals the initial size,
            // but after an orientation change it follows the adjusted maxSize.
            this.camera.orthographicSize = maxSize / 2;
        }

        void Update()
        {
            if (manualAdjust) { ManualAdjust(); }
        }

        void ManualAdjust()
        {
            if (Input.touchCount > 0)
            {
                if (Input.touchCount == 1)
                {
                    var touch = Input.GetTouch(0);
                    if (this.isMoving)
                    {
                        // Pixel movement since last frame times screenCoef gives world units,
                        // scaled by the current zoom ratio and negated so the board follows the
                        // finger. Example: size 5, maxSize 10, a 100 px drag and coef 0.01 give
                        // 2*(-0.5*100*0.01) = -1 unit.
                        float transformX = transform.position.x + 2 * (-camera.orthographicSize / maxSize * (touch.position.x - startPosition.x) * screenCoef);
                        float transformY = transform.position.y + 2 * (-camera.orthographicSize / maxSize * (touch.position.y - startPosition.y) * screenCoef);
                        MoveCamera(transformX, transformY);
                    }

                    // A new touch only arms panning. Movement starts next frame, because
                    // startPosition is reset to the current touch every frame below.
                    if (touch.phase == TouchPhase.Began)
                    {
                        this.isMoving = true;
                        startPosition = touch.position;
                    }

                    // Panning stops when the finger lifts, when it is over UI or when a tile is
                    // held.
                    if (touch.phase == TouchPhase.Ended || EventSystem.current.IsPointerOverGameObject(touch.fingerId) || this.isHoldingTile) { this.isMoving = false; }

                    startPosition = touch.position;
                    return;
                }
                var touch1 = Input.GetTouch(0);
                var touch2 = Input.GetTouch(1);
                // When one of two fingers lifts, panning resumes from the remaining finger so the
                // camera does not jump.
                if (touch2.phase == TouchPhase.Ended) { startPosition = touch1.position; isMoving = true; }
                if (touch1.phase == TouchPhase.Ended) { startPosition = touch2.position; isMoving = true; }
                if (touch2.phase == TouchPhase.Ended && touch1.phase == TouchPhase.Ended) { isMoving = false; }

                if (touch2.phase == TouchPhase.Moved &&
                    !isHoldingTile)
                {
                    ScaleCamera((touch1.position - touch2.position).magnitude);
                }
                // Stored every frame, so each pinch step scales by the change in finger distance
                // since the previous frame.
                startScale = (touch1.position - touch2.position).magnitude;
            }
        }

        void MoveCamera(float transformX, float transformY)
        {
            // The limits are measured from the board's centre.
            var centre = board.transform.position;
            transformX = Mathf.Min(Mathf.Max(transformX, centre.x - maxPosition), centre.x + maxPosition);
            transformY = Mathf.Min(Mathf.Max(transformY, centre.y - maxPosition), centre.y + maxPosition);
            transform.position = new Vector3(transformX, transformY, -15);
        }

        void ScaleCamera(float scale)
        {
            // Size scales by old distance over new distance. Example: size 5 with distance going
            // from 200 to 250 gives 4, clamped between maxSize/4 and maxSize.
            camera.orthographicSize = Mathf.Min(Mathf.Max(camera.orthographicSize * startScale / scale, maxSize / 4), maxSize);
            // Re-clamps the current position to the board limits after the zoom change.
            MoveCamera(transform.position.x, transform.position.y);
        }

        void OrientationChange(bool portrait)
        {
            // Portrait doubles the maximum size and landscape halves it. The zoom then resets to
            // half of the new maximum.
            if (portrait) { this.maxSize *= 2; }
            else { this.maxSize /= 2; }
            camera.orthographicSize = maxSize / 2;
            MoveCamera(transform.position.x, transform.position.y);
        }
    }
}
