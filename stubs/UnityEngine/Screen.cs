// Stand-in for the Unity engine: a pretend monitor with a short list of display modes.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        static readonly Resolution[] modes =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };

        // Ascending, the largest last (a fresh copy each call, as in the engine).
        public static Resolution[] resolutions => (Resolution[])modes.Clone();

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void ResetToDefault() => SetResolution(1920, 1080, true);

        static Screen() => ResetToDefault();
    }
}
