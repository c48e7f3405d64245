// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and the
// attributes the scripts use. Plain behaviour: an object tree with activity, the component
// lifecycle and Instantiate as Unity does them; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Holds a single required type, unlike Unity's RequireComponent, which also takes two or
        /// three types in m_Type1 and m_Type2.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return (T)(Object)Cloner.Clone(go, parent);
            if (original is Component c)
            {
                var map = new Dictionary<object, object>();
                Cloner.Clone(c.gameObject, parent, map);
                return (T)map[c];
            }
            // Any other Object becomes a new instance with default fields and only its name
            // copied, unlike Unity's Instantiate, which also copies the serialized data of, for
            // example, a ScriptableObject.
            var copy = (T)Activator.CreateInstance(original.GetType(), true);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            EngineHost.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform) throw new InvalidOperationException("Destroying the transform component is not allowed.");
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            go.RootObject().dontDestroy = true;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool dontDestroy;
        [NonSerialized] internal bool asset;
        [NonSerialized] readonly RectTransform rectTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            asset = EngineHost.assetDepth > 0;
            // Every new object gets a RectTransform, unlike Unity, where new GameObject() gets a
            // plain Transform.
            rectTransform = new RectTransform();
            rectTransform.owner = this;
            components.Add(rectTransform);
            EngineHost.roots.Add(this);
        }

        public Transform transform { get { return rectTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (rectTransform.parentTransform == null || rectTransform.parentTransform.owner.activeInHierarchy); }
        }

        internal GameObject RootObject()
        {
            Transform t = rectTransform;
            while (t.parentTransform != null) t = t.parentTransform;
            return t.owner;
        }

        internal bool IsAsset { get { return RootObject().asset; } }

        public void SetActive(bool value)
        {
            if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (active == value) return;
            active = value;
            EngineHost.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return rectTransform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponentOf(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            EngineHost.Refresh(this);
            return c;
        }

        internal Component GetComponentOf(Type t)
        {
            foreach (var c in components) if (t.IsInstanceOfType(c)) return c;
            return null;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) mb.Disable(true);
            components.Remove(c);
            c.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, true, includeInactive);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(list, false);
            return list.ToArray();
        }

        internal T GetComponentInParent<T>()
        {
            for (Transform t = rectTransform; t != null; t = t.parentTransform)
            {
                if (!t.owner.activeInHierarchy) continue;
                T found = t.owner.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        bool Collect<T>(List<T> list, bool firstOnly, bool includeInactive = false)
        {
            if (!activeInHierarchy && !includeInactive) return false;
            foreach (var c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                    if (firstOnly) return true;
                }
            }
            foreach (var child in rectTransform.children.ToArray())
            {
                if (child.owner.Collect(list, firstOnly, includeInactive) && firstOnly) return true;
            }
            return false;
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (var root in EngineHost.roots.ToArray())
            {
                if (root.asset || !root.activeInHierarchy) continue;
                GameObject found = parts.Length == 1 ? root.FindDeep(parts[0]) : root.FindPath(parts, name.StartsWith("/"));
                if (found != null) return found;
            }
            return null;
        }

        GameObject FindDeep(string n)
        {
            if (!active) return null;
            if (this.name == n) return this;
            foreach (var child in rectTransform.children.ToArray())
            {
                var found = child.owner.FindDeep(n);
                if (found != null) return found;
            }
            return null;
        }

        GameObject FindPath(string[] parts, bool fromRoot)
        {
            if (!active) return null;
            if (this.name == parts[0])
            {
                Transform t = rectTransform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
                if (t != null && t.owner.activeInHierarchy) return t.owner;
            }
            if (fromRoot) return null;
            foreach (var child in rectTransform.children.ToArray())
            {
                var found = child.owner.FindPath(parts, false);
                if (found != null) return found;
            }
            return null;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (var child in rectTransform.children.ToArray()) child.owner.DestroyTree();
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.Disable(true);
                c.destroyed = true;
            }
            rectTransform.Detach();
            EngineHost.roots.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public Transform transform { get { return owner.transform; } }
        public GameObject gameObject { get { return owner; } }
        public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (owner != null) EngineHost.Refresh(owner);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, onEnableSent;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
        [NonSerialized] internal List<Invocation> invocations = new List<Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (var co in coroutines) co.done = true;
            coroutines.Clear();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invocations.Add(new Invocation { method = methodName, due = EngineHost.time + time, rate = repeatRate });
        }

        public void CancelInvoke() { invocations.Clear(); }

        public static void print(object message) { Debug.Log(message); }

        internal bool Call(string message)
        {
            MethodInfo m = EngineHost.FindMessage(GetType(), message);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(this, null);
                if (result is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal bool IsLive { get { return !destroyed && owner != null && enabled && owner.activeInHierarchy && !owner.IsAsset; } }

        internal void Disable(bool destroying)
        {
            if (onEnableSent)
            {
                onEnableSent = false;
                Call("OnDisable");
            }
            if (destroying || (owner != null && !owner.activeInHierarchy)) StopAllCoroutines();
            if (destroying && awoken) Call("OnDestroy");
        }
    }

    internal class Invocation
    {
        public string method;
        public double due; public float rate;
    }

    /// <summary>The deep copy behind Instantiate: a GameObject tree with its components and their serialized fields.</summary>
    internal static class Cloner
    {
        public static GameObject Clone(GameObject original, Transform parent)
        {
            return Clone(original, parent, new Dictionary<object, object>());
        }

        public static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy;
            EngineHost.deferDepth++;
            try
            {
                copy = CopyObjects(original, map);
                copy.name = original.name + "(Clone)";
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                }
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally
            {
                EngineHost.deferDepth--;
            }
            EngineHost.Refresh(copy);
            return copy;
        }

        static GameObject CopyObjects(GameObject src, Dictionary<object, object> map)
        {
            var copy = new GameObject(src.name);
            copy.asset = false;
            copy.active = src.active;
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyObjects(child.owner, map);
                cc.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (f.Name == "parentTransform" || f.Name == "children") continue;
                    bool serialized = engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || !IsSerializable(f.FieldType)) continue;
                    f.SetValue(dst, Map(f.GetValue(src), map));
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(Object).Assembly) return true;
            return t.IsSerializable && !t.IsGenericType;
        }

        internal static object Map(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Events.UnityEventBase ev) return ev.CloneWith(map);
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Map(arr.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(Map(item, map));
                return copy;
            }
            if (t.IsValueType) return value;
            // Inside a copied nested object every field is copied whatever its type, private and
            // NonSerialized ones included, unlike Unity, which copies only the serialized fields
            // of a nested Serializable class.
            var clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
            {
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(clone, Map(f.GetValue(value), map));
                }
            }
            return clone;
        }
    }
}
