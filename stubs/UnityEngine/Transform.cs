// Stand-in for the Unity engine: Transform and RectTransform. Positions are kept, not computed
// through rotation or scale; the parent and children make the object tree. An object taken out of
// its parent becomes a root of the scene its old root was in: kept by DontDestroyOnLoad if that
// root was, as in Unity; a parent that is the object itself or under it is refused.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot;
        Vector3 localScl = new Vector3(1, 1, 1);

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { set { localRot = value; } }
        public Vector3 localScale { set { localScl = value; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.position + localPos; }
            set { localPos = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            for (Transform t = p; t != null; t = t.parentTransform) if (t == this) return;
            Vector3 world = position;
            bool kept = gameObject.RootObject().dontDestroy;
            Detach();
            GameObject go = gameObject;
            if (p == null)
            {
                go.asset = false;
                go.dontDestroy = kept;
                EngineHost.roots.Add(go);
            }
            else
            {
                parentTransform = p;
                p.children.Add(this);
            }
            if (worldPositionStays) position = world;
            EngineHost.Refresh(go);
        }

        internal void Detach()
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else EngineHost.roots.Remove(gameObject);
            parentTransform = null;
        }

        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// The pivot is fixed at the centre, so the offsets and rect below always use 0.5; in Unity
        /// pivot is a settable property.
        /// </summary>
        static readonly Vector2 pivot = new Vector2(0.5f, 0.5f);
        Vector2 size;
        Vector2 anchored;
        Vector2 minAnchor = new Vector2(0.5f, 0.5f), maxAnchor = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        public Vector2 anchoredPosition { get { return anchored; } set { anchored = value; } }
        public Vector2 anchorMin { get { return minAnchor; } set { minAnchor = value; } }
        public Vector2 anchorMax { get { return maxAnchor; } set { maxAnchor = value; } }

        public Vector2 offsetMin
        {
            get { return new Vector2(anchored.x - size.x * pivot.x, anchored.y - size.y * pivot.y); }
            set
            {
                Vector2 old = offsetMin;
                Vector2 d = new Vector2(value.x - old.x, value.y - old.y);
                size = new Vector2(size.x - d.x, size.y - d.y);
                anchored = new Vector2(anchored.x + d.x * (1 - pivot.x), anchored.y + d.y * (1 - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return new Vector2(anchored.x + size.x * (1 - pivot.x), anchored.y + size.y * (1 - pivot.y)); }
            set
            {
                Vector2 old = offsetMax;
                Vector2 d = new Vector2(value.x - old.x, value.y - old.y);
                size = new Vector2(size.x + d.x, size.y + d.y);
                anchored = new Vector2(anchored.x + d.x * pivot.x, anchored.y + d.y * pivot.y);
            }
        }

        /// <summary>
        /// The size is sizeDelta alone; Unity adds the parent's size times the spread between
        /// anchorMin and anchorMax, which this ignores.
        /// </summary>
        public Rect rect { get { return new Rect(-size.x * pivot.x, -size.y * pivot.y, size.x, size.y); } }
    }
}
