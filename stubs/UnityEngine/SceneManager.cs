// Stand-in for the Unity engine: UnityEngine.SceneManagement, scenes built by registered code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static string _active = "", _pending;

        /// <summary>
        /// Unity has no such call: its scenes come from the build settings, while here a name maps
        /// to code that builds the scene.
        /// </summary>
        public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

        // Happens at the next frame.
        public static void LoadScene(string sceneName) { _pending = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = _active }; }

        internal static void LoadPending()
        {
            string name = _pending;
            _pending = null;
            if (name == null) return;
            Action build;
            if (!_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in Engine.RootObjects) if (!g._ddol) Engine.DestroyNow(g);
            _active = name;
            Engine.BuildScene(build);
        }

        internal static void Clear()
        {
            _scenes.Clear();
            _active = "";
            _pending = null;
        }
    }
}
