/*
 * Shows and hides with no animation: the GameObject is switched on or off and the matching
 * completion event fires in the same call. The empty default delegates let Invoke run when nothing
 * is subscribed.
 */
using System;

namespace Ellavik.Interaction
{
    public class InstantAnimationProvider : BaseStateAnimationProvider
    {
        public override event Action OnShowCompleted = delegate { };
        public override event Action OnHideCompleted = delegate { };
        
        public override void Show()
        {
            gameObject.SetActive(true);
            OnShowCompleted.Invoke();
        }
        
        public override void Hide()
        {
            gameObject.SetActive(false);
            OnHideCompleted.Invoke();
        }
    }
}
