// Stand-in for the Unity engine: SceneManager and Scene. A load takes place at the next frame:
// every root not kept by DontDestroyOnLoad goes, the host's scene loader builds the scene, then
// sceneLoaded is raised.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }

        /// <summary>The roots of the loaded scene; objects kept by DontDestroyOnLoad are not among them.</summary>
        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            foreach (var root in EngineHost.roots) if (!root.asset && !root.dontDestroy) list.Add(root);
            return list.ToArray();
        }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(EngineHost.activeScene); }
        public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { EngineHost.LoadScene(EngineHost.buildScenes[sceneBuildIndex]); }
        /// <summary>Moves a root into the loaded scene: no longer kept by DontDestroyOnLoad.</summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene) { go.dontDestroy = false; }

        internal static void RaiseLoaded(Scene scene)
        {
            try { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
            catch (System.Exception e) { Debug.LogException(e); }
        }

        internal static void ClearHandlers() { sceneLoaded = null; }
    }
}
