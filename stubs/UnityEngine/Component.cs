// Stand-in for the game engine's Component, Behaviour and Transform (UnityEngine), for running the game's scripts headless.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.tr; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        [NonSerialized] internal bool enableSent;

        public bool enabled
        {
            get { return en; }
            set
            {
                if (en == value) return;
                en = value;
                if (go != null && awoken) EngineHost.Refresh(go);
            }
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 wp = position, wsc = lossyScale;
            Quaternion wr = rotation;
            if (parentT != null) parentT.children.RemoveAll(t => ReferenceEquals(t, this));
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = p == null ? wsc : Div(wsc, p.lossyScale);
            }
            EngineHost.Refresh(go);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentT == null ? p : parentT.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (v - lp), ls);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d);
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }
}
