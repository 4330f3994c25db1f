/*
 * Static hub for game lifecycle notifications. Each Invoke method raises its event first, then
 * updates the shared GameState, then logs the event name to analytics. Because of this order,
 * subscribers still read the previous state while their handlers run.
 */
using System;
using System.Collections.Generic;
using Dominoes.Board;
using Dominoes.Gameplay;
using UnityEngine;

public class GameEventExposer : MonoBehaviour
{
    public static event Action OnGameStarted;
    public static event Action OnGameEnded;
    public static event Action OnGameWon;
    public static event Action OnGameLost;

    public static event Action OnRoundStarted;
    public static event Action OnRoundEnded;
    public static event Action OnRoundWon;
    public static event Action OnRoundLost;

    public static event Action OnGoToMainMenu;

    public static event Action<GameStateEnum> OnGameStateChanged;

    public static event Action OnPlayerTurnSkip;
    public static event Action OnAITurnSkip;
    public static event Action<Gameplay.Player> OnAnyPlayerTurnSkip;

    public enum GameStateEnum
    {
        Menu,
        InPlay,
        OutOfPlay
    }

    public static bool IsGameInited { get; private set; }
    public static bool IsInMenu { get; private set; }

    /// <summary>
    /// Starts as Menu, the enum's first value, until an Invoke method changes it.
    /// </summary>
    private static GameStateEnum gameState;

    public static GameStateEnum GameState
    {
        get => gameState;
        private set
        {
            // Fires only on a real change; for example, InvokeRoundEnded followed by
            // InvokeRoundLost raises OnGameStateChanged once.
            if (gameState != value)
            {
                gameState = value;
                OnGameStateChanged?.Invoke(value);
            }
        }
    }

    public static void InvokeGoToMainMenu()
    {
        OnGoToMainMenu?.Invoke();
        // Set after subscribers run, so handlers see the old value.
        IsInMenu = true;
        LogEvent("To Main Menu");
    }

    public static void InvokeGameStarted()
    {
        OnGameStarted?.Invoke();
        GameState = GameStateEnum.InPlay;

        LogEvent("Game Started");
    }

    public static void InvokeGameEnded()
    {
        OnGameEnded?.Invoke();
        GameState = GameStateEnum.OutOfPlay;
        LogEvent("Game Ended");
    }

    public static void InvokeRoundStarted()
    {
        OnRoundStarted?.Invoke();
        GameState = GameStateEnum.InPlay;
        LogEvent("Round Started");
    }

    public static void InvokeRoundEnded()
    {
        OnRoundEnded?.Invoke();
        GameState = GameStateEnum.OutOfPlay;
        LogEvent("Round Ended");
    }

    public static void InvokeRoundWon()
    {
        OnRoundWon?.Invoke();
        GameState = GameStateEnum.OutOfPlay;
        LogEvent("Round Won");
    }

    public static void InvokeRoundLost()
    {
        OnRoundLost?.Invoke();
        GameState = GameStateEnum.OutOfPlay;
        LogEvent("Round Lost");
    }

    public static void InvokeOnGameWon()
    {
        OnGameWon?.Invoke();
        GameState = GameStateEnum.OutOfPlay;
        LogEvent("Game Won");
    }

    public static void InvokeOnGameLost()
    {
        OnGameLost?.Invoke();
        GameState = GameStateEnum.OutOfPlay;
        LogEvent("Game Lost");
    }

    /// <summary>
    /// Let the notifier know that the player skip his turn
    /// </summary>
    private static void InvokeOnPlayerTurnSkip()
    {
        OnPlayerTurnSkip?.Invoke();
        LogEvent("Player Skip turn");
    }

    /// <summary>
    /// Let the notifier know that the ai skip his turn
    /// </summary>
    private static void InvokeOnAITurnSkip()
    {
        OnAITurnSkip?.Invoke();
        LogEvent("AI Skip turn");
    }

    /// <summary>
    /// Let notifier know that any player skip his turn
    /// </summary>
    /// <param name="player"></param>
    public static void InvokeOnAnyPlayerTurnSkip(Gameplay.Player player)
    {
        OnAnyPlayerTurnSkip?.Invoke(player);
        // The generic skip event fires first, then the specific one. Any AIPlayer instance counts
        // as AI; every other player counts as human. Each skip therefore logs two analytics
        // events.
        if (player is Gameplay.AIPlayer)
            InvokeOnAITurnSkip();
        else
            InvokeOnPlayerTurnSkip();

        LogEvent($"{player} Skip turn");
    }


    private static void LogEvent(string eventName)
    {
        // Each event is sent as a single-entry dictionary keyed "name".
        Ellavik.Analytics.Analytics.Plugin.LogUnityInducedEvent(new Dictionary<string, object> { { "name", eventName } });
    }
}
