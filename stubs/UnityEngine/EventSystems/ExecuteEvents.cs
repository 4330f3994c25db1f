// Stand-in for Unity's ExecuteEvents: sends an event to the handlers on one GameObject.
namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag((PointerEventData)d);
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag((PointerEventData)d);

        /// <summary>
        /// Calls functor on every component of target implementing T (behaviours only when active and
        /// enabled); true if any was called.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor)
            where T : IEventSystemHandler
        {
            if (target == null)
            {
                return false;
            }
            bool handled = false;
            foreach (var handler in target.GetComponents<T>())
            {
                if (handler is Behaviour behaviour && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                // A handler that throws ends the loop here and the exception reaches the caller in
                // this stub, unlike Unity, which logs it and goes on to the next handler.
                functor(handler, eventData);
                handled = true;
            }
            return handled;
        }
    }
}
