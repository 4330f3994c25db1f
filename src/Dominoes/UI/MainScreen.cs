namespace Dominoes.UI
{
    /// <summary>
    /// The main menu screen.
    /// </summary>
    public class MainScreen : UIScreen
    {
        /// <summary>
        /// Identifies this screen to the UI system as the main menu.
        /// </summary>
        public override Name GetName=> Name.Main;
    }
}
