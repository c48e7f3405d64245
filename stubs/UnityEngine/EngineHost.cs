// Stand-in for the Unity engine: the host's side of it, the stand-in's own addition. The host
// (player/ or a test) sets the scene and resource loaders, steps frames of simulated time, and
// hands in input: keys, the pointer, the device location, the screen's size.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Length of one simulated frame, in seconds.</summary>
        public static float frameTime = 1f / 30f;
        /// <summary>Gives the builder of a scene by name, or null when there is no such scene.</summary>
        public static Func<string, Action> sceneLoader;
        /// <summary>Builds the asset under a Resources path, or null when there is none.</summary>
        public static Func<string, Object> resourceLoader;
        /// <summary>The scenes of the build, for SceneManager.LoadScene(int).</summary>
        public static List<string> buildScenes = new List<string>();
        /// <summary>Exceptions and errors the engine logged, as Unity's console would show them.</summary>
        public static readonly List<string> errors = new List<string>();
        public static bool quitRequested;
        /// <summary>The device's screen, in pixels.</summary>
        public static int screenWidth = 1080, screenHeight = 1920;
        public static int frameCount;

        internal static double time;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<WWW> requests = new List<WWW>();
        internal static int assetDepth, deferDepth;
        internal static string activeScene = "";
        internal static string pendingScene;
        internal static bool endOfFrame;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseHeld;
        internal static Vector3 mouse;
        internal static bool locationEnabled;
        internal static float latitude, longitude;
        static string dataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".coldchain");
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static string persistentDataPath
        {
            get { System.IO.Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; PlayerPrefs.Reload(); }
        }

        /// <summary>Builds objects as assets: out of every scene, never awake, only copied by Instantiate.</summary>
        public static T Asset<T>(Func<T> build)
        {
            assetDepth++;
            try { return build(); }
            finally { assetDepth--; }
        }

        /// <summary>Runs one frame: requests in flight finish, a pending scene loads, then Start, the pressed pointer's drag, Update, invokes, coroutines, end of frame, destroys.</summary>
        public static void Step()
        {
            foreach (var www in requests.ToArray()) www.Wait();
            requests.RemoveAll(w => w.isDone);
            if (pendingScene != null) LoadPending();
            frameCount++;
            time += frameTime;
            RunStarts();
            Drag();
            // Update is the only per-frame message sent; FixedUpdate, LateUpdate and OnGUI are
            // never called, unlike Unity's player loop.
            foreach (var mb in Live()) if (mb.started && mb.IsLive) mb.Call("Update");
            RunInvokes();
            RunCoroutines();
            RunStarts();
            endOfFrame = true;
            RunCoroutines();
            endOfFrame = false;
            foreach (var obj in destroyQueue.ToArray()) Object.DestroyImmediate(obj);
            destroyQueue.Clear();
            keysDown.Clear();
            mouseDown = false;
        }

        /// <summary>Runs frames for this much simulated time.</summary>
        public static void Run(float seconds)
        {
            double end = time + seconds - frameTime / 2;
            do Step(); while (time < end);
        }

        /// <summary>Ends everything: every object, the scene, time and input, as a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToArray()) root.DestroyTree();
            roots.Clear();
            foreach (var r in resources.Values) if (r is GameObject go) go.DestroyTree();
            resources.Clear();
            destroyQueue.Clear();
            requests.Clear();
            errors.Clear();
            keysDown.Clear();
            mouseDown = mouseHeld = dragging = locationEnabled = quitRequested = false;
            time = 0;
            frameCount = 0;
            screenWidth = 1080;
            screenHeight = 1920;
            activeScene = "";
            pendingScene = null;
            SceneManager.ClearHandlers();
            Input.location = new LocationService();
            PlayerPrefs.Reload();
        }

        // ---- input ----

        /// <summary>Holds a key down for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>Gives the device a position; null turns the location off.</summary>
        public static void SetLocation(float? lat, float? lon)
        {
            locationEnabled = lat.HasValue && lon.HasValue;
            latitude = lat ?? 0;
            longitude = lon ?? 0;
        }

        public static Vector3 mousePosition { get { return mouse; } set { mouse = value; } }

        /// <summary>A tap on an object: the press of the next frame, and pointer down, up and click sent as the event system does.</summary>
        public static void Click(GameObject target)
        {
            PointerDown(target);
            PointerUp(target);
            GameObject clickHandler = Handler<IPointerClickHandler>(target);
            if (pressed != null && pressed == clickHandler)
                Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(Pointer()));
            pressed = null;
        }

        static GameObject pressed, dragged;
        static bool dragging;
        static Vector2 dragAt;

        /// <summary>
        /// Enter and exit reach only the nearest handler up the hierarchy, unlike Unity's event
        /// system, which sends them to each object on the path whose hover state changes.
        /// </summary>
        public static void PointerEnter(GameObject target) { mouse = target.transform.position; ExecuteHierarchy<IPointerEnterHandler>(target, h => h.OnPointerEnter(Pointer())); }
        public static void PointerExit(GameObject target) { ExecuteHierarchy<IPointerExitHandler>(target, h => h.OnPointerExit(Pointer())); }

        public static void PointerDown(GameObject target)
        {
            mouse = target.transform.position;
            mouseDown = mouseHeld = true;
            pressed = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(Pointer())) ?? Handler<IPointerClickHandler>(target);
            dragged = Handler<IDragHandler>(target);
            dragging = false;
            dragAt = Pointer().position;
        }

        /// <summary>The event system's part of a frame: a pressed pointer that moved begins a drag, then drags, on the nearest handler of the pressed object.</summary>
        static void Drag()
        {
            // A drag begins on any movement of the pressed pointer, unlike Unity's event system,
            // which waits until the pointer has moved past EventSystem.pixelDragThreshold and
            // sends OnInitializePotentialDrag on press.
            if (!mouseHeld || dragged == null || Pointer().position == dragAt) return;
            dragAt = Pointer().position;
            if (!dragging) Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(Pointer()));
            dragging = true;
            Execute<IDragHandler>(dragged, h => h.OnDrag(Pointer()));
        }

        public static void PointerUp(GameObject target)
        {
            mouseHeld = false;
            if (pressed != null) Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(Pointer()));
            if (dragging) Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(Pointer()));
            dragging = false;
        }

        static PointerEventData Pointer() { return new PointerEventData { position = new Vector2(mouse.x, mouse.y) }; }

        static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components) if (c is T && Receives(c)) return t.gameObject;
            return null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call)
        {
            GameObject handler = Handler<T>(go);
            if (handler != null) Execute(handler, call);
            return handler;
        }

        static void Execute<T>(GameObject go, Action<T> call)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is T h) || !Receives(c)) continue;
                try { call(h); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static bool Receives(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        // ---- the frame's parts ----

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            messages[(type, name)] = m;
            return m;
        }

        internal static void Refresh(GameObject go)
        {
            if (deferDepth > 0 || go.destroyed || go.IsAsset) return;
            bool live = go.activeInHierarchy;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!live) { mb.Disable(false); continue; }
                if (!mb.awoken) { mb.awoken = true; mb.Call("Awake"); }
                if (mb.destroyed || !go.activeInHierarchy) continue;
                if (mb.enabled && !mb.onEnableSent) { mb.onEnableSent = true; mb.Call("OnEnable"); }
                else if (!mb.enabled) mb.Disable(false);
            }
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (var root in roots.ToArray()) if (!root.asset) Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.active) return;
            foreach (var c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
            foreach (var child in go.transform.children) Collect(child.gameObject, list);
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in Live())
                {
                    if (mb.started || !mb.awoken || !mb.IsLive) continue;
                    mb.started = any = true;
                    mb.Call("Start");
                }
            }
        }

        static void RunInvokes()
        {
            foreach (var mb in Live())
            {
                foreach (var inv in mb.invocations.ToArray())
                {
                    if (!mb.IsLive || time + 1e-6 < inv.due) continue;
                    if (inv.rate > 0) inv.due += inv.rate; else mb.invocations.Remove(inv);
                    mb.Call(inv.method);
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (var mb in Live())
            {
                foreach (var co in mb.coroutines.ToArray())
                {
                    if (co.done || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                    if (co.Ready()) co.Advance();
                }
                mb.coroutines.RemoveAll(c => c.done);
            }
        }

        internal static void LoadScene(string name) { pendingScene = name; }

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            Action build = sceneLoader?.Invoke(name);
            if (build == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var root in roots.ToArray()) if (!root.asset && !root.dontDestroy) root.DestroyTree();
            activeScene = name;
            deferDepth++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { deferDepth--; }
            foreach (var root in roots.ToArray()) Refresh(root);
            SceneManager.RaiseLoaded(new Scene(name));
        }

        internal static Object LoadResource(string path)
        {
            if (resources.TryGetValue(path, out var cached) && cached != null) return cached;
            var obj = resourceLoader == null ? null : Asset(() => resourceLoader(path));
            if (obj != null) resources[path] = obj;
            return obj;
        }
    }
}
