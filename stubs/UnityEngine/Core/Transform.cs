// Stand-in for Unity's Transform (UnityEngine): a real parent/child hierarchy; world = parent x local for position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform p;
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public Transform parent { get => p; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.p != null) t = t.p; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == p) return;
            if (parent != null && parent.IsChildOf(this)) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
            bool was = gameObject.activeInHierarchy;
            Vector3 wp = position, wsc = lossyScale;
            Quaternion wr = rotation;
            Attach(parent, -1);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = parent == null ? wsc : Div(wsc, parent.lossyScale);
            }
            Messages.Changed(gameObject, was);
        }

        internal void Attach(Transform parent, int index)
        {
            p?.children.Remove(this);
            p = parent;
            if (parent != null) parent.children.Insert(index < 0 || index > parent.children.Count ? parent.children.Count : index, this);
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        // As in Unity, an invalid (all-zero) rotation is kept as the identity.
        public Quaternion localRotation { get => lr; set => lr = value.x == 0f && value.y == 0f && value.z == 0f && value.w == 0f ? Quaternion.identity : value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position { get => p == null ? lp : p.TransformPoint(lp); set => lp = p == null ? value : p.InverseTransformPoint(value); }
        public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        /// <summary>
        /// Built from world position, rotation and lossyScale, so under a rotated parent with
        /// unequal scale it can differ from TransformPoint, whereas Unity's matrix is the exact
        /// product of the parent chain.
        /// </summary>
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        public Vector3 TransformPoint(Vector3 position)
        {
            var w = lp + lr * Vector3.Scale(ls, position);
            return p == null ? w : p.TransformPoint(w);
        }
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            var q = p == null ? position : p.InverseTransformPoint(position);
            return Div(Quaternion.Inverse(lr) * (q - lp), ls);
        }
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
        }
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) =>
            rotation = Quaternion.AngleAxis(angle, relativeTo == Space.Self ? TransformDirection(axis) : axis) * rotation;
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }
        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t.p) if (t == parent) return true;
            return false;
        }
        public int GetSiblingIndex() => p == null ? PlayerLoop.gameObjects.Where(g => g.transform.p == null && !g.template).ToList().IndexOf(gameObject) : p.children.IndexOf(this);
        /// <summary>
        /// A root transform keeps its place here, whereas Unity moves root objects within the
        /// scene's order.
        /// </summary>
        public void SetSiblingIndex(int index) { if (p != null) Attach(p, index); }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
    }
}
