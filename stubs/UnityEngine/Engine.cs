// Plain stand-in of the Unity engine, so that src/ runs headless; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> pending = new List<Component>();
        internal static List<GameObject> destroyQueue = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        internal static int steps;

        // An empty scene at time 0, with no touch and no assets.
        public static void Reset()
        {
            objects.Clear();
            pending.Clear();
            destroyQueue.Clear();
            routines.Clear();
            Physics.touching.Clear();
            Resources.assets.Clear();
            Input.Reset();
            Application.loadedLevelName = null;
            steps = 0;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--)
                Step();
        }

        // New components get Awake, Main and Start; then FixedUpdate, the physics, Update, the coroutines
        // and Invokes that are due, LateUpdate, and the Destroys.
        public static void Step()
        {
            while (pending.Count > 0)
            {
                Component[] started = pending.ToArray();
                pending.Clear();
                foreach (string message in new[] { "Awake", "Main", "Start" })
                    foreach (Component c in started)
                        if (c is MonoBehaviour && objects.Contains(c.gameObject))
                            Call(c, message, null);
            }
            Input.Step();
            // Exactly one FixedUpdate and one physics step run per Update here, so both see the
            // same 0.02 s step; Unity may run several or none per frame.
            Broadcast("FixedUpdate");
            Physics.Step();
            Broadcast("Update");
            foreach (var r in routines.ToArray())
                if (Time.time >= r.at - 1e-4f)
                {
                    routines.Remove(r);
                    if (r.owner.gameObject)
                        Resume(r.owner, r.routine);
                }
            Broadcast("LateUpdate");
            foreach (GameObject g in destroyQueue)
            {
                if (g.transform.parent != null)
                    g.transform.parent.children.Remove(g.transform);
                g.Leave(true);
            }
            destroyQueue.Clear();
            steps++;
        }

        static void Broadcast(string message)
        {
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && b.enabled && !pending.Contains(c))
                        Call(c, message, null);
        }

        // Runs the routine to its next yield: WaitForSeconds waits that long, anything else one step.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext())
                return;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            routines.Add((owner, routine, Time.time + (wait != null ? wait.seconds : step / 2)));
        }

        internal static MethodInfo Method(Component c, string name)
        {
            return c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        internal static object Call(Component c, string name, object value)
        {
            MethodInfo m = Method(c, name);
            if (m == null)
                return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public static class Time
    {
        public static float time => Engine.steps * Engine.step;
        /// <summary>
        /// In this stub deltaTime stays 0.02 everywhere, in Update too, where Unity would give the
        /// frame's own duration.
        /// </summary>
        public static float deltaTime = Engine.step;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static Vector2? held;
        static bool began;
        static Touch[] current = new Touch[0];

        // The host puts a new touch down at a screen pixel for the coming steps; null lifts it.
        public static void Hold(Vector2? position)
        {
            held = position;
            began = position != null;
        }

        internal static void Reset()
        {
            held = null;
            current = new Touch[0];
        }

        internal static void Step()
        {
            // There is one touch at most, and it is never in phase Moved: a held touch is Began on
            // its first step and Stationary after, whereas Unity reports Moved when the finger
            // moves.
            if (held != null)
                current = new[] { new Touch { phase = began ? TouchPhase.Began : TouchPhase.Stationary, position = held.Value } };
            else if (current.Length > 0 && current[0].phase != TouchPhase.Ended)
                current = new[] { new Touch { phase = TouchPhase.Ended, position = current[0].position } };
            else
                current = new Touch[0];
            began = false;
        }

        public static int touchCount => current.Length;
        public static Touch[] touches => current;
        public static Touch GetTouch(int index) => current[index];
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 480;
    }
}
