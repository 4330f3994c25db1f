// Stand-in for Unity's Screen: size, dpi and orientation the host sets; a new orientation turns the size.
// As on a device, the getter reports the screen's actual orientation: setting AutoRotation only allows turns.
namespace UnityEngine
{
    /// <summary>
    /// Width, height and dpi have public setters here, though they are read-only in Unity, and
    /// nothing reads the autorotate flags. A fixed orientation takes effect at once and swaps width
    /// and height when their shape disagrees with it.
    /// </summary>
    public static class Screen
    {
        private static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;

        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 420f;

        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;

        public static ScreenOrientation orientation
        {
            get => s_Orientation;
            set
            {
                if (value == ScreenOrientation.AutoRotation)
                {
                    return;
                }
                s_Orientation = value;
                bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
                bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
                if ((landscape && width < height) || (portrait && width > height))
                {
                    int w = width;
                    width = height;
                    height = w;
                }
            }
        }

        internal static void Reset()
        {
            width = 1080; height = 1920; dpi = 420f; s_Orientation = ScreenOrientation.Portrait;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }
    }
}
