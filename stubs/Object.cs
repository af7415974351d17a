// Stand-in for the Unity engine: objects, game objects, components and their life cycle.
// Only what the game's scripts call; no rendering, sound or window.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only null converts to false here; Unity also treats a destroyed object as false.
        /// </summary>
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return (T)(Object)go.Clone(null);
            // A component is copied alone with its fields shallow-copied, unlike Unity, which
            // copies the component's whole game object and returns the component on the copy.
            Object copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return (T)copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored, unlike Unity, which applies it to the copy.
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Host.components)
                if (c is T found && c.gameObject.activeInHierarchy) return found;
            return null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _activeSelf = true;
        internal bool asset;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get { return _activeSelf && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Host.components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T));
            Attach(c);
            if (activeInHierarchy) c.Activate();
            return c;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was == activeInHierarchy) return;
            List<Component> subtree = new List<Component>();
            Collect(subtree, true);
            foreach (Component c in subtree)
            {
                if (value) c.Activate();
                else c.Deactivate();
            }
        }

        /// <summary>The components of this object and its children, depth first; activeOnly skips inactive children.</summary>
        void Collect(List<Component> list, bool activeOnly)
        {
            list.AddRange(components);
            foreach (Transform child in transform.children)
                if (!activeOnly || child.gameObject._activeSelf) child.gameObject.Collect(list, activeOnly);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        /// <summary>Unless includeInactive, only a component on an object active in the hierarchy is found.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<Component> all = new List<Component>();
            Collect(all, false);
            foreach (Component c in all)
                if (c is T found && (includeInactive || c.gameObject.activeInHierarchy)) return found;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            List<Component> all = new List<Component>();
            Collect(all, false);
            // Components on inactive objects are included, unlike Unity, whose overload without
            // includeInactive skips them.
            foreach (Component c in all)
                if (c is T found) list.Add(found);
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, unlike Unity, which throws.
            return Host.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name + (parent == null ? "(Clone)" : ""));
            copy._activeSelf = _activeSelf;
            copy.tag = tag;
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            copy.transform.SetParent(parent);
            foreach (Component c in components)
                if (!(c is Transform)) copy.Attach(c.Copy());
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform);
            if (parent == null && copy.activeInHierarchy)
                foreach (Component c in copy.GetComponentsInChildren<Component>()) c.Activate();
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public new string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
        internal virtual void Activate() { }
        internal virtual void Deactivate() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; if (value) Activate(); else Deactivate(); }
        }
        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
    }

    public enum SendMessageOptions { DontRequireReceiver }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float wait;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = copy.onEnabled = false;
            return copy;
        }

        internal override void Activate()
        {
            if (!gameObject.activeInHierarchy) return;
            if (!awoken) { awoken = true; Host.Send(this, "Awake"); }
            if (enabled && !onEnabled && gameObject.activeInHierarchy) { onEnabled = true; Host.Send(this, "OnEnable"); }
        }

        internal override void Deactivate()
        {
            if (onEnabled && !isActiveAndEnabled) { onEnabled = false; Host.Send(this, "OnDisable"); }
        }

        /// <summary>
        /// This returns nothing, unlike Unity, which returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { routine = routine, owner = this };
            if (Host.Step(co)) Host.coroutines.Add(co);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component c in gameObject.components.ToArray())
                if (c is MonoBehaviour mb) Host.Send(mb, methodName, value);
        }
    }
}
