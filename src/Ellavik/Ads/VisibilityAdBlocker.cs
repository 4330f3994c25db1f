/*
 * Blocks ads while its GameObject is active in the hierarchy. It raises OnStateChanged with true
 * on enable and false on disable.
 */
using System;
using UnityEngine;

namespace Ellavik.Ads
{
    public class VisibilityAdBlocker : MonoBehaviour, IAdBlocker
    {
        public event Action<bool> OnStateChanged = a => { };

        public bool BlockAd =>
            gameObject != null ? gameObject.activeInHierarchy : false;

        private void OnEnable()
        {
            OnStateChanged(true);
        }

        private void OnDisable()
        {
            OnStateChanged(false);
        }
    }
}
