// Stand-in for Unity's BaseEventData and PointerEventData.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The constructor ignores the event system, which Unity keeps.
    /// </summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
    }
}
