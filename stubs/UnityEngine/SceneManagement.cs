// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): a scene is a builder
// that the start registers by name; loads swap at the end of the frame (Engine.EndFrame).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>The stand-in's own API: names the builder of a scene.</summary>
        public static void Register(string sceneName, Action builder)
        {
            builders[sceneName] = builder;
        }

        public static void LoadScene(string sceneName)
        {
            Engine.PendingScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.PendingLoad = new AsyncOperation(sceneName);
            return Engine.PendingLoad;
        }

        internal static void Build(string sceneName)
        {
            builders[sceneName]();
        }
    }
}
