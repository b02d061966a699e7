// Stand-in for the Unity engine: SceneManager, Scene, LoadSceneMode; scenes are builder delegates (not the real engine).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Scene> scenes = new Dictionary<string, Scene>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static Scene active;
        static string next;
        static bool loading;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // stand-in only: the scene's builder creates its objects as the scene file would
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes[name] = new Scene(name, buildIndex);
            builders[name] = build;
        }

        public static Scene GetActiveScene() { return active; }

        // The first scene loads at once; once a scene is active, a load waits for the frame's end, as in the engine.
        public static void LoadScene(string sceneName)
        {
            next = sceneName;
            if (!EngineLoop.inFrame && active.name == null) Flush();
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            loads.Add(op);
            return op;
        }

        internal static void EndOfFrame()
        {
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Progress here is simulated and climbs by 0.3 at each frame end, from 0 to 0.3,
                // 0.6 and then the 0.9 cap. The scene loads at the next frame end that finds
                // activation allowed, so at the fourth frame end at the soonest.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    Load(op.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            Flush();
        }

        static void Flush()
        {
            if (loading) return;
            loading = true;
            // A LoadScene made by a builder or a sceneLoaded handler only sets next, and this same
            // loop loads it at once, where Unity would load it on a later frame.
            while (next != null)
            {
                string name = next;
                next = null;
                Load(name);
            }
            loading = false;
        }

        static void Load(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            EngineLoop.Unload();
            active = scenes[name];
            EngineLoop.Build(builders[name]);
            try
            {
                // Every load here is reported as LoadSceneMode.Single.
                if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
            }
            catch (Exception e)
            {
                EngineLoop.Log(e);
            }
        }

        internal static void Reset()
        {
            loads.Clear();
            active = default(Scene);
            next = null;
            loading = false;
            sceneLoaded = null;
        }
    }
}
