/*
 * Immutable message for the notification system, holding display text, on-screen seconds and a
 * delay, built either from raw values or copied from a NotificationContent asset entry.
 */
namespace FennoVo.InGameNotificationSystem
{
    public class Notification
    {
        public string NotificationText { get; }
        public float Duration { get; }
        public float Delay { get; }

        public Notification(string notificationText, float duration, float delay = 0)
        {
            NotificationText = notificationText;
            Duration = duration;
            Delay = delay;
        }

        public Notification(NotificationContent content)
        {
            NotificationText = content.text.Data;
            Duration = content.duration;
            Delay = content.delay;
        }
    }
}
