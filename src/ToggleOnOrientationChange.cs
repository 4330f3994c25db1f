/*
 * Keeps its GameObject active only while the device orientation matches the chosen mode, listening
 * to the orientation manager.
 */
using Dominoes;
using UnityEngine;

public class ToggleOnOrientationChange : MonoBehaviour
{
    private OrientationManager oManager;
    [SerializeField] private bool checkOnstart;
    [SerializeField] private Mode mode;

    private enum Mode { Portrait, Landscape }

    private void Start()
    {
        oManager = OrientationManager.Instance;
        // Deactivation does not run OnDestroy, so the handler stays subscribed and can turn the
        // object back on. Start never runs if the object begins inactive.
        oManager.onOrientationChange += OnOrientationChange;

        if (checkOnstart)
        {
            CheckOrientation();
        }
        
    }

    private void OnDestroy()
    {
        OrientationManager.Instance.onOrientationChange -= OnOrientationChange;
    }

    private void OnOrientationChange(bool isPortrait)
    {
        CheckOrientation();
    }

    private void CheckOrientation()
    {
        gameObject.SetActive(mode == Mode.Portrait ? oManager.IsPortrait : !oManager.IsPortrait);
    }
}
