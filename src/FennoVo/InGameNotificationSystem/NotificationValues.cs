/*
 * Central asset of the game's preset notification contents, edited in the inspector and read
 * through a static Instance that loads the asset named NotificationValues from a Resources folder
 * on first use. Each read-only property hands back one serialized NotificationContent, which
 * Notification's constructor can turn into a displayable message.
 */
using UnityEngine;

namespace FennoVo.InGameNotificationSystem
{
    [CreateAssetMenu(fileName = "NotificationValues", menuName = "Custom/NotificationSystem/NotificationValues")]
    public class NotificationValues : ScriptableObject
    {
        private static NotificationValues instance;
        [SerializeField] private NotificationContent opponentsTurn;
        [SerializeField] private NotificationContent yourTurn;
        [SerializeField] private NotificationContent roundEnded;
        [SerializeField] private NotificationContent playerSkipsTurn;
        [SerializeField] private NotificationContent aiSkipsTurn;
        [SerializeField] private NotificationContent gameLocked;
        [SerializeField] private NotificationContent roundingMultipleOf5;

        public static NotificationValues Instance
        {
            get
            {
                // Unity's null check also treats a destroyed asset as null; if Resources.Load
                // finds nothing it returns null, so loading is retried on each access.
                if (instance == null)
                {
                    instance = Resources.Load<NotificationValues>(nameof(NotificationValues));
                }

                return instance;
            }
        }

        // Player's turn now
        public NotificationContent YourTurn => yourTurn;

        // The opponents (AI) turn now
        public NotificationContent OpponentsTurn => opponentsTurn;

        // A round has ended
        public NotificationContent RoundEnded => roundEnded;

        // The player skips the turn
        public NotificationContent PlayerSkipsTurn => playerSkipsTurn;

        // The opponent (AI) skips the turn
        public NotificationContent AISkipsTurn => aiSkipsTurn;

        // The game is locked
        public NotificationContent GameLocked => gameLocked;

        // Rounding to a multiple of 5
        public NotificationContent RoundingMultipleOf5 => roundingMultipleOf5;
    }
}
