/*
 * Copies the main canvas's position, size and scale onto the board canvas once at startup, so both
 * rectangles line up.
 */
using UnityEngine;

public class BoardCanvasFixer : MonoBehaviour
{
    [SerializeField] private RectTransform mainCanvas;
    [SerializeField] private RectTransform boardCanvas;

    void Start()
    {
        boardCanvas.position = mainCanvas.position;
        boardCanvas.sizeDelta = mainCanvas.sizeDelta;
        boardCanvas.localScale = mainCanvas.localScale;
    }
}
