// Stand-in for the Unity engine: scenes. A scene is a name; loading one gives an empty scene
// (the host or a test lays out its objects). Loads and unloads take effect at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string sceneName;
        internal readonly int kind;   // 0 load single, 1 load additive, 2 unload

        internal AsyncOperation(string sceneName, int kind)
        {
            this.sceneName = sceneName;
            this.kind = kind;
        }

        // While false the load waits at progress 0.9.
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Reads 0.9 from the moment the operation is made until isDone, even for an unload;
        /// Unity's progress starts at 0 and climbs.
        /// </summary>
        public float progress => isDone ? 1f : 0.9f;
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        public bool isLoaded => name != null && SceneManager.loaded.Contains(name);
    }

    public static class SceneManager
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static readonly List<string> loaded = new List<string> { "" };
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        internal static string ActiveName { get; private set; } = "";

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(ActiveName);
        public static Scene GetSceneByName(string name) => loaded.Contains(name) ? new Scene(name) : default;

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.name == null || !loaded.Contains(scene.name)) return false;
            ActiveName = scene.name;
            return true;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation(sceneName, mode == LoadSceneMode.Single ? 0 : 1);
            pending.Add(op);
            return op;
        }

        /// <summary>
        /// Queued for any name, even one not loaded or the last loaded scene; Unity refuses to
        /// unload the last loaded scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation(sceneName, 2);
            pending.Add(op);
            return op;
        }

        // End of frame: every operation whose activation is allowed takes effect, in the order asked.
        internal static void ProcessPending()
        {
            foreach (AsyncOperation op in pending.ToArray())
            {
                // A load held back by allowSceneActivation is skipped and later operations still
                // go ahead; in Unity it holds up the operations queued after it.
                if (!op.allowSceneActivation && op.kind != 2) continue;
                pending.Remove(op);
                if (op.kind == 2)
                {
                    DestroyRoots(s => s == op.sceneName);
                    loaded.Remove(op.sceneName);
                    if (ActiveName == op.sceneName) ActiveName = loaded.FirstOrDefault() ?? "";
                }
                else
                {
                    if (op.kind == 0)
                    {
                        DestroyRoots(s => s != DontDestroyScene);
                        loaded.Clear();
                        ActiveName = op.sceneName;
                    }
                    if (!loaded.Contains(op.sceneName)) loaded.Add(op.sceneName);
                }
                op.isDone = true;
                if (op.kind != 2) sceneLoaded?.Invoke(new Scene(op.sceneName), (LoadSceneMode)op.kind);
            }
        }

        static void DestroyRoots(Func<string, bool> which)
        {
            foreach (GameObject go in EngineHost.objects.ToArray())
                if (!go.destroyed && go.tf.parentT == null && which(go.sceneName)) EngineHost.DestroyNow(go);
        }

        internal static void ResetState()
        {
            loaded.Clear();
            loaded.Add("");
            pending.Clear();
            ActiveName = "";
            sceneLoaded = null;
        }
    }
}
