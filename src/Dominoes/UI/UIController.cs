using System.Collections.Generic;
using UnityEngine;

namespace Dominoes.UI
{
    /// <summary>
    /// Root of the gameplay UI; gives access to its canvas and shows one of its screens at a time:
    /// the main screen at start and on the way back to the menu, the game screen once a game or round
    /// starts.
    /// </summary>
    public class UIController : MonoBehaviour
    {
        public static UIController Instance { get; private set; }

        [SerializeField] private Canvas canvas;

        [SerializeField] private List<UIScreen> screens = new List<UIScreen>();

        public Canvas GetCanvas()
        {
            return canvas;
        }

        /// <summary>
        /// Activates the screen with this name and deactivates the others.
        /// </summary>
        public void ShowScreen(UIScreen.Name screenName)
        {
            foreach (var screen in screens)
                screen.gameObject.SetActive(screen.GetName == screenName);
        }

        public void ShowMainScreen()
        {
            ShowScreen(UIScreen.Name.Main);
        }

        public void ShowGameScreen()
        {
            ShowScreen(UIScreen.Name.Game);
        }

        private void Awake()
        {
            Instance = this;
            GameEventExposer.OnGameStarted += ShowGameScreen;
            GameEventExposer.OnRoundStarted += ShowGameScreen;
            GameEventExposer.OnGoToMainMenu += OnGoToMainMenu;
        }

        private void Start()
        {
            ShowMainScreen();
        }

        /// <summary>
        /// Back on the main screen, the game screen's resume panel shows while a game is in play.
        /// </summary>
        private void OnGoToMainMenu()
        {
            ShowMainScreen();
            foreach (var screen in screens)
                if (screen is GameScreen gameScreen)
                    gameScreen.ShowResumePanel();
        }

        private void OnDestroy()
        {
            GameEventExposer.OnGameStarted -= ShowGameScreen;
            GameEventExposer.OnRoundStarted -= ShowGameScreen;
            GameEventExposer.OnGoToMainMenu -= OnGoToMainMenu;
        }
    }
}
