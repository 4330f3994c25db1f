/*
 * Abstract contract for showing and hiding an object; each Show or Hide raises its matching
 * completion event when it finishes.
 */
using System;
using UnityEngine;

namespace Ellavik.Interaction
{
    public abstract class BaseStateAnimationProvider : MonoBehaviour
    {
        public abstract void Show();

        public abstract void Hide();
        
        public abstract event Action OnShowCompleted;
        
        public abstract event Action OnHideCompleted;
    }
}
