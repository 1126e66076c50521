// Stand-in for Unity's engine API (UnityEngine.SceneManagement): scenes are not data here; a scene is a root holding its controller, written for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Imitates Unity's scene API with each scene reduced to a name in World.LoadedScenes. Load and
    /// unload requests are queued with the current frame and applied by ProcessPending in a later
    /// frame, while LoadSceneNow applies at once. Loading a scene makes one root object per type
    /// listed for it in SceneControllers, each holding that component, or a single blank root when
    /// none is listed.
    /// </summary>
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    public struct Scene : IEquatable<Scene>
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name ?? ""; }
        public string name => sceneName ?? "";
        /// <summary>
        /// The path is built from a fixed folder and the name, unlike Unity, which gives the scene
        /// asset's real path.
        /// </summary>
        public string path => string.IsNullOrEmpty(sceneName) ? "" : "Assets/Scenes/" + sceneName + ".unity";
        public bool isLoaded => World.LoadedScenes.Contains(name) || name == World.DontDestroySceneName;
        public int buildIndex => SceneManager.BuildIndex(name);
        public int rootCount => GetRootGameObjects().Length;
        public bool IsValid() => !string.IsNullOrEmpty(sceneName);
        public GameObject[] GetRootGameObjects() { var n = name; return World.Roots().Where(g => g.sceneName == n).ToArray(); }
        public void GetRootGameObjects(List<GameObject> roots) { roots.Clear(); roots.AddRange(GetRootGameObjects()); }
        /// <summary>
        /// Scenes compare and hash by name here, unlike Unity, which compares scene handles.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public bool Equals(Scene o) => name == o.name;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => name.GetHashCode();
    }

    public static class SceneManager
    {
        // Scene name -> full name of the controller component type its root holds (filled by the player program).
        public static readonly Dictionary<string, string> SceneControllers = new Dictionary<string, string>();
        // Build order of scene names, for buildIndex and LoadScene(int); optional.
        public static readonly List<string> BuildScenes = new List<string>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        class Pending { public string name; public LoadSceneMode mode; public AsyncOperation op; public bool unload; public int frame; }
        static readonly List<Pending> pending = new List<Pending>();

        public static int sceneCount => World.LoadedScenes.Count;
        public static int sceneCountInBuildSettings => BuildScenes.Count;
        internal static int BuildIndex(string name) => BuildScenes.IndexOf(name);

        public static Scene GetActiveScene() => new Scene(World.ActiveSceneName);
        public static bool SetActiveScene(Scene scene)
        {
            if (!World.LoadedScenes.Contains(scene.name)) return false;
            var old = GetActiveScene();
            World.ActiveSceneName = scene.name;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index) => new Scene(World.LoadedScenes[index]);
        public static Scene GetSceneByName(string name) => World.LoadedScenes.Contains(name) ? new Scene(name) : default;
        public static Scene GetSceneByBuildIndex(int index) => index >= 0 && index < BuildScenes.Count ? GetSceneByName(BuildScenes[index]) : default;
        public static Scene CreateScene(string name) { World.LoadedScenes.Add(name); return new Scene(name); }
        /// <summary>
        /// A child object is ignored here without error, unlike Unity, which throws for objects
        /// that are not roots.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene) { if (go != null && go.transform.parent == null) World.MoveToScene(go, scene.name); }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Enqueue(sceneName, mode, false);
        public static void LoadScene(int index) => LoadScene(BuildScenes[index]);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Enqueue(sceneName, mode, false);
        public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(BuildScenes[index]);
        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode) => LoadSceneAsync(BuildScenes[index], mode);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Enqueue(sceneName, LoadSceneMode.Additive, true);
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);
        /// <summary>
        /// options is ignored in this stub, unlike Unity, where UnloadAllEmbeddedSceneObjects also
        /// unloads the scene's embedded objects.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName, UnloadSceneOptions options) => UnloadSceneAsync(sceneName);
        public static bool UnloadScene(string sceneName) { Unload(sceneName); return true; }

        static AsyncOperation Enqueue(string name, LoadSceneMode mode, bool unload)
        {
            var op = new AsyncOperation { progress = 0f };
            pending.Add(new Pending { name = name, mode = mode, op = op, unload = unload, frame = Time.frameCount });
            return op;
        }

        // Applied by the frame loop: a load requested in one frame happens in the next.
        internal static void ProcessPending()
        {
            foreach (var p in pending.ToArray())
            {
                if (p.frame >= Time.frameCount) continue;
                if (!p.unload && !p.op.allowSceneActivation) { p.op.progress = 0.9f; continue; }
                pending.Remove(p);
                try
                {
                    if (p.unload) Unload(p.name);
                    else Load(p.name, p.mode);
                }
                catch (Exception e) { Debug.LogException(e); }
                p.op.Complete();
            }
        }

        // Makes a scene at once (the player's first scene, tests).
        public static void LoadSceneNow(string name, LoadSceneMode mode = LoadSceneMode.Single) => Load(name, mode);

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                // Objects made before any scene was loaded (by the start-up methods) join the first scene, as in Unity.
                foreach (var r in World.Roots())
                    if (r.sceneName == "") World.MoveToScene(r, name);
                    else if (r.sceneName != World.DontDestroySceneName) Object.DestroyImmediate(r);
                foreach (var s in World.LoadedScenes.ToArray()) sceneUnloaded?.Invoke(new Scene(s));
                World.LoadedScenes.Clear();
            }
            World.LoadedScenes.Add(name);
            var old = GetActiveScene();
            string prevActive = World.ActiveSceneName;
            World.ActiveSceneName = name;
            try
            {
                // The scene's root objects: its controller, then any other objects the scene list names (comma-separated).
                var typeNames = SceneControllers.TryGetValue(name, out var t) ? t.Split(',') : new string[0];
                if (typeNames.Length == 0) new GameObject(name) { blank = true };
                foreach (var typeName in typeNames)
                {
                    var type = World.FindType(typeName.Trim());
                    if (type == null) Debug.LogWarning("scene '" + name + "': controller type not found: " + typeName);
                    var root = new GameObject(type != null ? type.Name : name) { blank = true };
                    if (type != null && typeof(Component).IsAssignableFrom(type)) root.AddComponent(type);
                }
            }
            finally
            {
                if (mode == LoadSceneMode.Additive && !string.IsNullOrEmpty(prevActive)) World.ActiveSceneName = prevActive;
            }
            if (mode == LoadSceneMode.Single) { Time.levelLoadTime = Time.time; activeSceneChanged?.Invoke(old, GetActiveScene()); }
            sceneLoaded?.Invoke(new Scene(name), mode);
        }

        static void Unload(string name)
        {
            foreach (var r in World.Roots()) if (r.sceneName == name) Object.DestroyImmediate(r);
            World.LoadedScenes.Remove(name);
            if (World.ActiveSceneName == name) World.ActiveSceneName = World.LoadedScenes.FirstOrDefault() ?? "";
            sceneUnloaded?.Invoke(new Scene(name));
        }

        internal static void ResetState() { pending.Clear(); }
    }
}
