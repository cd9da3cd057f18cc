// Stand-in for the game engine's GameObject (UnityEngine), for running the game's scripts headless.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform tr;
        internal bool activeSelfFlag = true, assetRoot, dontDestroy;
        string tagName = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform { go = this, awoken = true };
            components.Add(tr);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        public string tag { get { return tagName; } set { tagName = value; } }
        public bool CompareTag(string tag) { return tagName == tag; }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy { get { return activeSelfFlag && (tr.parentT == null || tr.parentT.go.activeInHierarchy); } }
        internal bool IsAsset { get { return tr.root.go.assetRoot; } }
        // Receives messages: in the scene, active and not destroyed.
        internal bool Live { get { return !destroyed && activeInHierarchy && !IsAsset; } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            EngineHost.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            EngineHost.Refresh(this);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { T[] all = GetComponentsInChildren<T>(includeInactive); return all.Length > 0 ? all[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, l);
            return l.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> l)
        {
            foreach (Component c in g.components) if (c is T t) l.Add(t);
            foreach (Transform child in g.tr.children) if (includeInactive || child.go.activeSelfFlag) Collect(child.go, includeInactive, l);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentT) { T c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject g in EngineHost.objects) if (g.tagName == tag && g.Live) return g;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        public void SendMessage(string methodName) { Send(methodName, false, null); }
        public void SendMessage(string methodName, object value) { Send(methodName, true, value); }
        // Calls the method of that name (private too) on every script of this active object.
        void Send(string methodName, bool hasArg, object value)
        {
            if (destroyed || !activeInHierarchy) return;
            foreach (Component c in components.ToArray()) if (c is MonoBehaviour) Messages.Send(c, methodName, hasArg, value);
        }
    }
}
