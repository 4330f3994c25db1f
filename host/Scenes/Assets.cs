namespace DominoesHost.Scenes
{
    /// <summary>Resources paths of the data assets the scenes reference (src/Resources/&lt;path&gt;.json).</summary>
    public static class Assets
    {
        public const string DefaultsStorage = "DefaultsStorage";
        public const string VersionValidator = "VersionValidator";
        public const string SplashAdConfig = "SplashAdConfig";
        /// <summary>
        /// The key paths are the PlayerPrefKey assets used by the create-game toggle groups and the
        /// game screen's tutorial flag.
        /// </summary>
        public const string CountriesWithoutGdprKey = "PlayerPrefKeys/CountriesWithoutGdpr";
        public const string UpdateSkippedKey = "PlayerPrefKeys/UpdateSkipped";
        public const string GameModeKey = "PlayerPrefKeys/GameMode";
        public const string MaxPointsKey = "PlayerPrefKeys/MaxPoints";
        public const string DifficultyKey = "PlayerPrefKeys/Difficulty";
        public const string ForceTutorialKey = "PlayerPrefKeys/ForceTutorial";
    }
}
