// Stand-in for the Unity engine: the application (Quit asks the host's loop to stop) and the language enum.
namespace UnityEngine
{
    public static class Application
    {
        public static void Quit() => EngineHost.RequestQuit();

        // The stand-in machine's language.
        public static SystemLanguage systemLanguage => SystemLanguage.English;
    }

    // The engine's numbers (they are stored in PlayerPrefs).
    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Turkish = 37,
    }
}
