// Stand-in for the engine's Transform and RectTransform: a hierarchy with sibling order, local and
// world position and scale (no rotation maths; rotation is only stored).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 lossyScale {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }
        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set { localPosition = parentTransform == null ? value : Vector3.Divide(value - parentTransform.position, parentTransform.lossyScale); }
        }

        public void SetParent(Transform p, bool worldPositionStays = true) {
            Vector3 world = position, scale = lossyScale;
            Siblings().Remove(this);
            parentTransform = p;
            Siblings().Add(this);
            if (!worldPositionStays) return;
            position = world;
            localScale = p == null ? scale : Vector3.Divide(scale, p.lossyScale);
        }

        List<Transform> Siblings() {
            if (parentTransform != null) return parentTransform.children;
            return gameObject.isTemplate ? new List<Transform>() : Engine.roots;
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(Siblings().Count - 1); }
        public int GetSiblingIndex() { return Siblings().IndexOf(this); }
        public void SetSiblingIndex(int index) {
            List<Transform> list = Siblings();
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // This transform and its descendants, depth first in sibling order.
        internal IEnumerable<Transform> Walk(bool includeInactive, bool self) {
            if (!self && !includeInactive && !gameObject.activeSelf) yield break;
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform t in c.Walk(includeInactive, false)) yield return t;
        }
    }

    public class RectTransform : Transform {
        /// <summary>
        /// This is simply the x and y of localPosition, with anchors, pivot and parent size
        /// ignored, while in Unity it is the pivot's offset from the anchor reference point and can
        /// differ from localPosition.
        /// </summary>
        public Vector2 anchoredPosition {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
    }
}
