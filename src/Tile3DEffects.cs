/*
 * Places a tile's background and shadow images to give an illusion of depth, offsetting them from
 * the tile face by a direction chosen from the tile's z rotation.
 */
using Dominoes.Board;
using UnityEngine;

public class Tile3DEffects : MonoBehaviour
{
    [SerializeField] private RectTransform bg;
    [SerializeField] private RectTransform shadow;
    [SerializeField] private float bgOffset = 7f;
    [SerializeField] private float shadowOffset = 17f;
    [SerializeField] private Transform effectParent;

    public void SetActive(bool value)
    {
        bg.gameObject.SetActive(value);
        shadow.gameObject.SetActive(value);
    }

    public void AdjustEffect(Vector3 rotation, LineType lineType)
    {
        Vector3 bgPosition = Vector3.zero;
        Vector3 shadowPosition = Vector3.zero;
        
        // Reparented first so the anchored positions below are relative to effectParent.
        bg.SetParent(effectParent);
        shadow.SetParent(effectParent);
        
        // Only angles approximately equal to 0, 90, 180 or 270 match. Any other value, such as 45
        // or -90, leaves both images at zero.
        if (Mathf.Approximately(rotation.z, 0))
        {
            bgPosition = new Vector3(0, -bgOffset, 0);
            shadowPosition = new Vector3(0, -shadowOffset, 0);
        }
        
        if (Mathf.Approximately(rotation.z, 90))
        {
            // With the default values, 90 degrees puts the background at (-7, 0) and the shadow at
            // (-17, 0).
            bgPosition = new Vector3(-bgOffset, 0, 0);
            shadowPosition = new Vector3(-shadowOffset, 0, 0);
        }
        
        if (Mathf.Approximately(rotation.z, 270))
        {
            bgPosition = new Vector3(bgOffset, 0, 0);
            shadowPosition = new Vector3(shadowOffset, 0, 0);
        }
        
        if (Mathf.Approximately(rotation.z, 180))
        {
            bgPosition = new Vector3(0, bgOffset, 0);
            shadowPosition = new Vector3(0, shadowOffset, 0);
        }

        bg.anchoredPosition = bgPosition;
        shadow.anchoredPosition = shadowPosition;
    }
}
