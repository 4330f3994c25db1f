/*
 * Keeps lifetime counts of games started, finished and won in PlayerPrefs; a missing key reads as
 * 0.
 */
using UnityEngine;

public static class Statistics
{
    private const string GAMES_FINISHED = "games_finished";
    private const string GAMES_STARTED = "games_started";
    private const string GAMES_WON = "games_won";

    public static int GetTotalGamesStarted()
    {
        return PlayerPrefs.GetInt(GAMES_STARTED, 0);
    }

    public static int GetTotalGamesFinished()
    {
        return PlayerPrefs.GetInt(GAMES_FINISHED, 0);
    }

    public static int GetTotalGamesWon()
    {
        return PlayerPrefs.GetInt(GAMES_WON, 0);
    }

    public static void CountStartGame()
    {
        // Read, add one, write back. Nothing here calls PlayerPrefs.Save, so writing to disk is
        // left to Unity's own saving, such as on quit.
        var gamesStarted = PlayerPrefs.GetInt(GAMES_STARTED, 0);
        PlayerPrefs.SetInt(GAMES_STARTED, (gamesStarted + 1));
    }

    public static void CountGameFinish()
    {
        var gamesFinished = PlayerPrefs.GetInt(GAMES_FINISHED, 0);
        PlayerPrefs.SetInt(GAMES_FINISHED, gamesFinished + 1);
    }

    public static void CountGameWin()
    {
        var gamesWon = PlayerPrefs.GetInt(GAMES_WON, 0);
        PlayerPrefs.SetInt(GAMES_WON, gamesWon + 1);
    }
}
