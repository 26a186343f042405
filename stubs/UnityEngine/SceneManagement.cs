// A stand-in of the Unity engine: UnityEngine.SceneManagement. There are no scene files: the host
// registers a builder for each scene name (Register is the host's side), and LoadScene, at the end of the
// frame, destroys what DontDestroyOnLoad did not keep and runs the builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void Register(string sceneName, Action build) { builders[sceneName] = build; }

        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }

        internal static void Build(string sceneName)
        {
            Action build;
            if (!builders.TryGetValue(sceneName, out build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Host.Write("scene: " + sceneName);
            Host.Guard(build);
        }

        internal static void Reset() { builders.Clear(); }
    }
}
