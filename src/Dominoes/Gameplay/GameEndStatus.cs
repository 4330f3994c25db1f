namespace Dominoes.Gameplay
{
    /// <summary>
    /// Records how the round or game ended and raises the matching event.
    /// </summary>
    public class GameEndStatus
    {
        public static GameEndStatusEnum EndStatus { get; private set; }

        /// <summary>
        /// True only for game endings, not round endings.
        /// </summary>
        public static bool IsGameEnded => EndStatus == GameEndStatusEnum.GAME_WON || EndStatus == GameEndStatusEnum.GAME_LOST;

        /// <summary>
        /// Each of the four combinations of isWon and gameEnd sets one status and raises one event;
        /// the event fires after EndStatus is set, so listeners read the new value.
        /// </summary>
        public static void Update(bool isWon, bool gameEnd)
        {
            if (isWon & gameEnd) //if player has won and the game is to end
            {
                EndStatus = GameEndStatusEnum.GAME_WON;
                GameEventExposer.InvokeOnGameWon();
            }
            else if (!isWon & gameEnd) //if player has lost and the game is to end
            {
                EndStatus = GameEndStatusEnum.GAME_LOST;
                GameEventExposer.InvokeOnGameLost();
            }
            else if (isWon && !gameEnd) //if player has won and the round ends, but the game is to continue
            {
                EndStatus = GameEndStatusEnum.ROUND_WON;
                GameEventExposer.InvokeRoundWon();
            }
            else if (!isWon && !gameEnd) //if player has lost and the round ends, but the game is to continue
            {
                EndStatus = GameEndStatusEnum.ROUND_LOST;
                GameEventExposer.InvokeRoundLost();
            }
        }
    }
}
