// Stand-in for UnityEngine.SceneManagement and UnityEngine.AsyncOperation. Scenes are not written: loading one
// takes a few frames, removes every object not kept with DontDestroyOnLoad and raises sceneLoaded, from which
// the host builds what the scene would hold.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string sceneName;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        private static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        private static string activeScene = "";

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation { sceneName = sceneName };
            loading.Add(operation);
            return operation;
        }

        // progress climbs to 0.9 over three frames; the next frame swaps the scene and ends the operation
        internal static void Advance()
        {
            foreach (AsyncOperation operation in loading.ToArray())
            {
                if (operation.progress < 0.9f)
                {
                    operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                    continue;
                }
                loading.Remove(operation);
                UnityHost.Unload();
                activeScene = operation.sceneName;
                sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
                operation.progress = 1f;
                operation.isDone = true;
            }
        }

        internal static void Reset()
        {
            loading.Clear();
            activeScene = "";
            sceneLoaded = null;
        }
    }
}
