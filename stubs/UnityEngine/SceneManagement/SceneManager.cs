// Stand-in for UnityEngine.SceneManagement: scenes are build actions registered by name (stand-in only).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Additive }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly List<AsyncOperation> _loading = new List<AsyncOperation>();

        // Stand-in only: the action that builds the scene's objects.
        public static void RegisterScene(string pName, Action pBuild) => _scenes[pName] = pBuild;

        // Builds the scene at once; the operation is done on the next frame.
        public static AsyncOperation LoadSceneAsync(string pName, LoadSceneMode pMode)
        {
            AsyncOperation op = new AsyncOperation();
            if (_scenes.TryGetValue(pName, out Action build)) build();
            else Debug.LogError("Scene '" + pName + "' is not registered.");
            _loading.Add(op);
            return op;
        }

        internal static void FinishLoads()
        {
            foreach (AsyncOperation op in _loading) op.isDone = true;
            _loading.Clear();
        }

        internal static void Reset()
        {
            FinishLoads();
            _scenes.Clear();
        }
    }
}
