/*
 * Shows a rate-us prompt and reports, through a one-shot callback, whether the user rated. On
 * Android the state provider shows the prompt, and the result arrives later through MarkRated or
 * MarkUnrated. On iOS the callback is answered at once from ShowIOSRateWindow, and on other
 * platforms it gets false.
 */
using System;
using Ellavik.Interaction;
using UnityEngine;

namespace Ellavik.Rater
{
    public class RateUsWindow : MonoBehaviour
    {
        [SerializeField] private BaseStateAnimationProvider state;

        private Action<bool> callback;
        
        /// <summary>
        /// Editor context-menu entry that logs the result instead of reporting it to a caller.
        /// </summary>
        [ContextMenu("Show rater")]
        private void Show()
        {
            callback = delegate(bool wasShown)
            {
                Debug.Log("Shown: " + wasShown);
            };
            
            TryShowWindow();
        }

        public void Show(Action<bool> callback)
        {
            this.callback = callback;
            TryShowWindow();
        }
        
        /// <summary>
        /// Acts only on Android, the one platform where TryShowWindow shows the state provider.
        /// </summary>
        public void Hide()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                state.Hide();
            }
        }

        public void MarkRated()
        {
            SendCallback(true);
        }
        
        public void MarkUnrated()
        {
            SendCallback(false);
        }

        private void SendCallback(bool wasRated)
        {
            // Clearing the callback after invoking it makes each Show report at most once, so a
            // second Mark call does nothing.
            callback?.Invoke(wasRated);
            callback = null;
        }

        private void TryShowWindow()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    state.Show();
                    break;
                case RuntimePlatform.IPhonePlayer:
                    SendCallback(ShowIOSRateWindow());
                    break;
                default:
                    SendCallback(false);
                    break;
            }
        }

        private bool ShowIOSRateWindow()
        {
            return false;
        }
    }
}
