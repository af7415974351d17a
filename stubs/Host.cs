// Stand-in for the Unity engine: the host's side. Runs frames (Start, trigger enters, Update,
// coroutines), holds keys and the mouse, and finds messages by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static Vector3 mouse;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Empties the scene, as loading a new one does.</summary>
        public static void Clear()
        {
            objects.Clear(); components.Clear(); coroutines.Clear();
            held.Clear(); down.Clear(); touching.Clear();
            mouse = Vector3.zero;
        }

        /// <summary>Takes the object out of the scene: a prefab asset that is only instantiated.</summary>
        public static void Asset(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
        }

        /// <summary>The key goes down in the next frame.</summary>
        public static void Press(KeyCode key) { held.Add(key); }

        /// <summary>Sets the mouse's screen position.</summary>
        public static void SetMouse(Vector3 screenPoint) { mouse = screenPoint; }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            down.Clear();
            down.UnionWith(held);
            held.Clear();

            List<MonoBehaviour> running = new List<MonoBehaviour>();
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) running.Add(mb);

            foreach (MonoBehaviour mb in running)
                if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Send(mb, "Start"); }

            Triggers();

            foreach (MonoBehaviour mb in running)
                if (mb.isActiveAndEnabled) Send(mb, "Update");

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                co.wait -= deltaTime;
                if (co.wait <= 0f && !Step(co)) coroutines.Remove(co);
            }
            down.Clear();
        }

        /// <summary>Runs the coroutine to its next yield; false once it has ended.</summary>
        internal static bool Step(Coroutine co)
        {
            if (!co.routine.MoveNext()) return false;
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            co.wait = wait == null ? 0f : wait.seconds;
            return true;
        }

        static void Triggers()
        {
            List<Collider2D> colliders = Physics2D.Active();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b.transform.position, b.extent)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    a.SendTrigger(b);
                    b.SendTrigger(a);
                }
            touching = now;
        }

        /// <summary>
        /// Calls the named message on the behaviour, public or not, as declared by its most derived
        /// class, if it has one.
        /// </summary>
        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            int count = arg == null ? 0 : 1;
            if (!messages.TryGetValue((mb.GetType(), name, count), out MethodInfo method))
            {
                for (Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == count) { method = m; break; }
                messages[(mb.GetType(), name, count)] = method;
            }
            if (method == null) return;
            try { method.Invoke(mb, count == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
