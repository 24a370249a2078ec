// Stand-in for the Unity engine: objects, components and the player loop that runs the scripts'
// messages (Start, Update, coroutines, OnDisable, OnPostRender, OnApplicationQuit). Called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            foreach (GameObject go in GameObject.all)
                foreach (Component c in go.components)
                    if (c is T && (includeInactive || go.activeInHierarchy)) return (T)(Object)c;
            return null;
        }
    }

    /// <summary>
    /// Unlike Unity, where Transform is a Component that also keeps its children and a position,
    /// this one holds only a parent link that callers set directly.
    /// </summary>
    public class Transform
    {
        public GameObject gameObject;
        public Transform parent;
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            PlayerLoop.Step(new PlayerLoop.Routine { routine = (IEnumerator)m.Invoke(this, null) });
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string name;
        public Transform transform;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            // Unity also sends OnDisable to the components of each child that goes inactive, and
            // sends OnEnable on activation; this stub sends OnDisable only to this object's own
            // started components and never sends OnEnable.
            if (was && !activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (PlayerLoop.started.Contains(c)) PlayerLoop.Send(c, "OnDisable");
        }

        public Component AddComponent(Type type)
        {
            // Unity runs Awake, and OnEnable on an active object, inside AddComponent; here
            // nothing runs until Start on the next Frame.
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T) return (T)(object)c;
            return default(T);
        }

    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Not Unity's: what the player does each frame, in Unity's order.</summary>
    public static class PlayerLoop
    {
        internal class Routine { public IEnumerator routine; public float wakeAt; }

        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static HashSet<Component> started = new HashSet<Component>();
        static List<Routine> routines = new List<Routine>();
        public static bool quitting;

        public static float time { get { return (float)clock.Elapsed.TotalSeconds; } }

        /// <summary>Drops the scene, ready for a new one.</summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            started.Clear();
            routines.Clear();
            quitting = false;
        }

        public static void Frame()
        {
            foreach (Component c in Active())
                if (started.Add(c)) Send(c, "Start");
            foreach (Component c in Active())
                if (started.Contains(c)) Send(c, "Update");
            // Unity stops a script's coroutines when its object is deactivated; these keep being
            // stepped, since a Routine records no owner.
            foreach (Routine r in routines.ToArray())
                if (time >= r.wakeAt)
                {
                    routines.Remove(r);
                    Step(r);
                }
            foreach (Component c in Active())
                if (c.GetComponent<Camera>() != null) Send(c, "OnPostRender");
        }

        internal static void Quit()
        {
            foreach (Component c in Active()) Send(c, "OnApplicationQuit");
            quitting = true;
        }

        static List<Component> Active()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.activeInHierarchy) list.AddRange(go.components);
            return list;
        }

        internal static void Step(Routine r)
        {
            try
            {
                if (!r.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return;
            }
            WaitForSeconds wait = r.routine.Current as WaitForSeconds;
            r.wakeAt = time + (wait == null ? 0 : wait.seconds);
            routines.Add(r);
        }

        /// <summary>Calls a message method of the script, if it has one; an exception is logged, as Unity does.</summary>
        internal static void Send(Component c, string message)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            try
            {
                m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    public static class Application
    {
        public static void Quit() { PlayerLoop.Quit(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }
}
