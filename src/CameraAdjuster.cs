/*
 * Keeps the main orthographic camera framing the tiles placed during a round, animating zoom and
 * position with DOTween. Each Adjust(tile) grows a shared bounding box (xMin..yMax) with that
 * tile's corners, then derives a zoom size and a centre from it. ResetCamera runs at Awake and on
 * each round start; it empties the box and snaps back to the starting zoom and position. An
 * orientation change calls Adjust without a tile, which reframes the current box.
 */
using UnityEngine;
using DG.Tweening;
using Dominoes;
using Dominoes.Board;
using Dominoes.Gameplay;

public class CameraAdjuster : MonoBehaviour
{
    public static CameraAdjuster instance;
    [SerializeField] private RectTransform mainCanvas;
    [SerializeField] private RectTransform boardCanvas;
    [SerializeField, Range(0, 1)] private float orthoOffsetPercent = 0.1f;
    [SerializeField] private float movementDuration = 1f;
    [SerializeField] private Ease movementEase = Ease.Linear;
    [SerializeField] private float orthoChangeDuration = 1f;
    [SerializeField] private Ease orthoChangeEase = Ease.Linear;
    /// <summary>
    /// Ratio of the starting size to the current size; for example, zooming out to twice the
    /// starting size gives 0.5.
    /// </summary>
    public float OrthoSizeChange => initialOrthoSize / mainCamera.orthographicSize;

    private Camera mainCamera;

    private Rect targetBox;
    private float orthoOffset;

    /// <summary>
    /// Running extremes over every tile corner since the last reset. They start at opposite
    /// infinities so the first corner sets all four.
    /// </summary>
    private float xMin, xMax, yMin, yMax;
    private float initialOrthoSize;
    private Vector3 initialPosition;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(this);

        mainCamera = Camera.main;
        // Integer division, so an odd width of 1081 gives an x of 540.
        transform.position = new Vector3(Screen.width / 2, Screen.height / 2, transform.position.z);

        // Taken from the camera's size as set at Awake, before ResetCamera changes it.
        orthoOffset = orthoOffsetPercent * mainCamera.orthographicSize;
        
        // Half the screen height, scaled by the canvas; the halving is integer division done
        // before the multiply.
        initialOrthoSize = Screen.height / 2 * mainCanvas.localScale.y;
        initialPosition = mainCamera.transform.position;

        ResetCamera();
    }

    private void Start()
    {
        GameEventExposer.OnRoundStarted += ResetCamera;
        OrientationManager.Instance.onOrientationChange += OnOrientationChange;
    }

    private void OnDestroy()
    {
        GameEventExposer.OnRoundStarted -= ResetCamera;
        OrientationManager.Instance.onOrientationChange -= OnOrientationChange;
    }

    private Rect CalculateTargetBoundsBox(Tile tile)
    {
        // The loop reads four corner entries from this array.
        var coord = tile.GetWorldCorners();

        for (int i = 0; i < 4; i++)
        {
            xMin = Mathf.Min(coord[i].x, xMin);
            xMax = Mathf.Max(coord[i].x, xMax);
            yMin = Mathf.Min(coord[i].y, yMin);
            yMax = Mathf.Max(coord[i].y, yMax);
        }

        return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
    }

    private float CalculateOrthographicSize()
    {
        // Landscape adds 30% more padding around the box.
        var offset = OrientationManager.Instance.IsPortrait ? orthoOffset : orthoOffset * 1.3f;
        
        var targetWidth = targetBox.width + offset;
        var targetHeight = targetBox.height + offset;

        var targetSize = targetWidth;
        if (targetHeight > targetWidth)
        {
            targetSize = targetHeight;
        }
        

        // Worked example: portrait, box 300x500, offset 40 gives 540; with a starting size of 480
        // it returns 540, or 270 in landscape. A smaller box keeps the starting size, or half of
        // it in landscape.
        if (targetSize > initialOrthoSize)
        {
            return OrientationManager.Instance.IsPortrait ? targetSize : targetSize / 2;
        }

        return OrientationManager.Instance.IsPortrait ? initialOrthoSize : initialOrthoSize / 2;
    }

    private Vector3 CalculateCameraPosition()
    {
        return new Vector3(targetBox.center.x, targetBox.center.y, mainCamera.transform.position.z);
    }

    public void Adjust(Tile tile)
    {
        this.targetBox = CalculateTargetBoundsBox(tile);
        // The zoom and move tweens start together and run in parallel.
        mainCamera.DOOrthoSize(CalculateOrthographicSize(), orthoChangeDuration).SetEase(orthoChangeEase);
        mainCamera.transform.DOMove(CalculateCameraPosition(), movementDuration).SetEase(movementEase);
    }

    public void Adjust()
    {
        // Reframes the box as it stands, without adding corners.
        mainCamera.DOOrthoSize(CalculateOrthographicSize(), orthoChangeDuration).SetEase(orthoChangeEase);
        mainCamera.transform.DOMove(CalculateCameraPosition(), movementDuration).SetEase(movementEase);
    }

    private void DrawDebugRect(Rect targetBox)
    {
        var target = new Vector3(targetBox.xMin, targetBox.yMin);
        // Draws three lines from the box's minimum corner to the running extremes each frame; they
        // are visible only in the editor's Scene view.
        Debug.DrawLine(target, new Vector3(xMin, yMax), Color.red);
        Debug.DrawLine(target, new Vector3(xMax, yMin), Color.yellow);
        Debug.DrawLine(target, new Vector3(xMax, yMax), Color.green);
    }

    private void ResetCamera()
    {
        // Values are set directly here, with no tween, so the reset is instant.
        targetBox = new Rect();
        xMin = float.PositiveInfinity;
        xMax = float.NegativeInfinity;
        yMin = float.PositiveInfinity;
        yMax = float.NegativeInfinity;
        mainCamera.orthographicSize = initialOrthoSize;
        mainCamera.transform.position = initialPosition;
    }

    private void OnOrientationChange(bool isPortrait)
    {
        Adjust();
    }

    private void Update()
    {
        DrawDebugRect(targetBox);
    }
}
