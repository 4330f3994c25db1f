using System;
using System.Collections.Generic;
using Dominoes.Gameplay;
using Ellavik.i18n;
using Ellavik.Interaction.PlayerPrefStorageSys;
using Ellavik.Interaction.PlayerPrefStorageSys.DefaultsManagement;
using UnityEngine;
using UnityEngine.UI;
using Gameplay;

namespace Dominoes.UI
{
    /// <summary>
    /// GameScreen is the one used to mimic the game board in the UI as well as responsible for some serious animations according to the game state.
    /// </summary>
    public class GameScreen : UIScreen
    {
        /// <summary>
        /// String that represent the approiate UIScreen name.
        /// </summary>
        public override Name GetName => Name.Game;
        /// <summary>
        /// Exposed so that other classes can use it to play animation with.
        /// </summary>
        public TileRevealer AiTileRevealer => aiTileRevealer;
        /// <summary>
        /// The refernce of boardCanvasGroup exposed for some debugging and testing. Can be thrown later on once no desperate need is expected with that component.
        /// </summary>
        public CanvasGroup BoardCanvasGroup => boardCanvasGroup;
        /// <summary>
        /// Initalizes the player info components with proper data and play tutorial if needed.
        /// </summary>
        /// <param name="players">Players of the game.</param>
        public void Init(List<global::Gameplay.Player> players)
        {
            // The playerInfos list must hold at least as many entries as there are players, or
            // indexing fails.
            for (int i = 0; i < players.Count; i++)
            {
                playerInfos[i].IsActive = true;
                playerInfos[i].Init(players[i]);
            }
            ShowTutorialFirstTime();
        }
        /// <summary>
        /// Shows the tutorial screen if needed.
        /// </summary>
        private void ShowTutorialFirstTime()
        {
            // Reads through the defaults storage but writes straight to PlayerPrefs; -1 stops the
            // tutorial from showing again.
            if (DefaultsStorage.Instance.GetInt(forceTutorialKey) > 0)
            {
                tutorialScreen.SetActive(true);
                PlayerPrefs.SetInt(forceTutorialKey, -1);
            }
        }
        /// <summary>
        /// Sets the game mode textes with the proper values according to the settings passed.
        /// </summary>
        /// <param name="settings">Settings with all needed game info.</param>
        public void SetGameModeTexts(GameSettings settings)
        {
            // The enum value indexes this array, so its order must match the GameMode enum.
            gameModeText.text = gameModeStrings[(int)settings.GameMode].Data;
            pointsModeText.text = string.Format(pointsModeTemplate.Data, 
        settings.MaxPoints);
        }
        /// <summary>
        /// Sums up the given points then calls the given callback.
        /// </summary>
        /// <param name="points">The sum of points.</param>
        /// <param name="owner">The owner of the points.</param>
        /// <param name="callBack">Function to be called once points sum animation complete.</param>
        public void ShowPointsSum(int points, global::Gameplay.Player owner, System.Action callBack)
        {
            pointShower.Show(points, owner, callBack);
        }

        #region Monobehaviour Callbacks
        /// <summary>
        /// Listen to the OnOrientationChanged event to rotate the hand approiately.
        /// </summary>
        private void Awake()
        {
            // Subscribed in Awake; the handler stays attached because nothing here removes it.
            OrientationManager.Instance.onOrientationChange += OrientationChanged;
        }
        /// <summary>
        /// Rotates the hand approiately.
        /// </summary>
        /// <param name="isPortrait">Whether the screen orientation is in portrait mode?</param>
        private void OrientationChanged(bool isPortrait)
        {
            if(isPortrait)
            {
                hand.rotation = Quaternion.Euler(0, 0, 0);
                hand.localScale = new Vector3(1, 1, 1);
                hand.sizeDelta = new Vector2(0, hand.sizeDelta.y);
            }
            else
            {
                hand.rotation = Quaternion.Euler(0, 0, -90);
                // The Y flip mirrors the hand after the -90 degree turn.
                hand.localScale = new Vector3(1, -1, 1);
                //Find the allowed width: it is the canvas width - topPanel height
                Vector2 parentSize = UIController.Instance.GetComponent<RectTransform>().sizeDelta;
                // In landscape the width becomes the canvas height minus its width minus the top
                // panel height.
                hand.sizeDelta = new Vector2(
                    parentSize.y - parentSize.x - topPanel.rect.height,
                    hand.sizeDelta.y);
            }
        }
        #endregion

        /// <summary>
        /// The order must match the integer values of the GameMode enum.
        /// </summary>
        [Tooltip("Keep Order: All Fives, Draw, Block")]
        [SerializeField]
        TranslatableString[] gameModeStrings = default;

        #region Game Mode Panel
        [Space]
        [SerializeField]
        Text gameModeText = default;
        [SerializeField]
        TileRevealer aiTileRevealer = default;
        #endregion

        #region Points Mode Panel
        [Space]
        [SerializeField]
        Text pointsModeText = default;
        #endregion

        [SerializeField]
        RectTransform hand = default;
        [SerializeField]
        List<PlayerInfo> playerInfos = default;
        [SerializeField]
        PointsShower pointShower = default;
        [SerializeField]
        TranslatableString pointsModeTemplate = default;

        int roundCounter = 0;

        #region Change GameScreen Rotation
        [HeaderAttribute("Top Panel")]
        [SerializeField]
        private RectTransform topPanel = default;
        #endregion

        /// <summary>
        /// Exposed for touching it upon change of interactability.
        /// </summary>
        [SerializeField]
        CanvasGroup boardCanvasGroup = default;

        /// <summary>
        /// Exposed to show it in case of inplay and back to Tutoria/Cancel screen.
        /// </summary>
        [SerializeField]
        private GameObject resumePanel = default;
        [SerializeField]
        private GameObject tutorialScreen = default;
        [SerializeField]
        private PlayerPrefKey forceTutorialKey;

        #region Resume Methods
        /// <summary>
        /// Shows the resume panel if game status is InPlay state.
        /// </summary>
        public void ShowResumePanel()
        {
            // Any state other than InPlay hides the resume panel.
            bool isInPlayState = GameEventExposer.GameState == GameEventExposer.GameStateEnum.InPlay;
            resumePanel.SetActive(isInPlayState);
        }
        #endregion
    }
}
