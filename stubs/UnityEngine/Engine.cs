// Stand-in for the Unity engine's player loop: the stand-in's own API (Frame, Run, Quit, Reset),
// standing in for the frames that the engine runs. Messages are found by name, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float resumeAt;
            public int frame;
        }

        private class Delayed
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Delayed> invokes = new List<Delayed>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static int frameCount;
        private static bool quitAsked;

        internal static string PendingScene;
        internal static AsyncOperation PendingLoad;

        /// <summary>True once the application has quit.</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            frameCount++;
            // The step here is always 1/60 s, whereas Unity measures deltaTime from the real time
            // between frames.
            Time.deltaTime = 1f / 60f;
            Time.time += Time.deltaTime;
            WakeScripts();
            // This stub runs FixedUpdate exactly once per frame. Unity runs it on its own fixed
            // timestep, zero or more times per frame.
            Send("FixedUpdate");
            StepPhysics();
            Send("Update");
            RunInvokes();
            RunRoutines();
            EndFrame();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames && !HasQuit; i++)
            {
                Frame();
            }
        }

        /// <summary>Forgets every object, routine and setting, for a fresh start (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go.destroyed = true;
                go.components.ForEach(component => component.destroyed = true);
            }
            Objects.Clear();
            routines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            touching.Clear();
            PendingScene = null;
            PendingLoad = null;
            quitAsked = false;
            HasQuit = false;
            Time.time = 0f;
            Input.SetMouse(false, Vector3.zero);
            Input.EndFrame();
            Screen.width = 1920;
            Screen.height = 1080;
            PlayerPrefs.DeleteAll();
        }

        /// <summary>Shuts down as the engine does: OnApplicationQuit and OnDestroy on every script, prefs saved.</summary>
        public static void Quit()
        {
            if (HasQuit)
            {
                return;
            }
            HasQuit = true;
            foreach (MonoBehaviour script in Awoken())
            {
                Call(script, "OnApplicationQuit");
            }
            foreach (MonoBehaviour script in Awoken())
            {
                Call(script, "OnDestroy");
            }
            PlayerPrefs.Save();
        }

        internal static void AskQuit()
        {
            quitAsked = true;
        }

        private static List<MonoBehaviour> Scripts()
        {
            return Objects.Where(go => go.activeInHierarchy && !go.destroyed)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        private static List<MonoBehaviour> Awoken()
        {
            return Objects.Where(go => !go.destroyed).SelectMany(go => go.components.OfType<MonoBehaviour>())
                .Where(script => script.awoken).ToList();
        }

        private static void WakeScripts()
        {
            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.awoken && !s.started))
            {
                if (!toDestroy.Contains(script.gameObject))
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
            {
                if (script.gameObject.activeInHierarchy)
                {
                    Call(script, message);
                }
            }
        }

        internal static void Call(MonoBehaviour script, string message, params object[] args)
        {
            MethodInfo method = FindMethod(script.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(script, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Delayed { owner = owner, method = method, due = Time.time + time });
        }

        private static void RunInvokes()
        {
            foreach (Delayed call in invokes.Where(d => d.due <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(call);
                if (call.owner != null)
                {
                    Call(call.owner, call.method);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        private static void RunRoutines()
        {
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frameCount && Ready(routine))
                {
                    Step(routine);
                }
            }
        }

        private static bool Ready(Routine routine)
        {
            switch (routine.wait)
            {
                case WaitForSeconds _:
                    return Time.time >= routine.resumeAt - 1e-4f;
                case AsyncOperation load:
                    return load.isDone;
                case WWW www:
                    return www.isDone;
                default:
                    return true;
            }
        }

        private static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.wait = routine.body.Current;
            routine.frame = frameCount;
            if (routine.wait is WaitForSeconds delay)
            {
                routine.resumeAt = Time.time + delay.seconds;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        private static void EndFrame()
        {
            foreach (Object obj in toDestroy.ToList())
            {
                if (obj is GameObject go)
                {
                    DestroyTree(go);
                }
                else
                {
                    obj.destroyed = true;
                }
            }
            toDestroy.Clear();
            if (PendingLoad != null && PendingLoad.allowSceneActivation)
            {
                PendingScene = PendingLoad.sceneName;
                PendingLoad.Finish();
                PendingLoad = null;
            }
            if (PendingScene != null)
            {
                string scene = PendingScene;
                PendingScene = null;
                foreach (GameObject go in Objects.Where(o => o.transform.parent == null && !o.keep).ToList())
                {
                    DestroyTree(go);
                }
                touching.Clear();
                SceneManager.Build(scene);
                WakeScripts();
            }
            if (quitAsked)
            {
                Quit();
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                DestroyTree(child.gameObject);
            }
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().Where(s => s.awoken))
            {
                Call(script, "OnDestroy");
            }
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
            go.destroyed = true;
            go.transform.SetParent(null);
            Objects.Remove(go);
        }

        /// <summary>
        /// Moves each body by its velocity, then tells the scripts of both objects of each pair of
        /// colliders that has just started to overlap (one of them on a body).
        /// </summary>
        private static void StepPhysics()
        {
            List<Component> components = Objects.Where(go => go.activeInHierarchy && !go.destroyed)
                .SelectMany(go => go.components).ToList();
            List<Collider2D> colliders = components.OfType<Collider2D>().ToList();
            foreach (Rigidbody2D body in components.OfType<Rigidbody2D>())
            {
                // Only velocity moves a body here: there is no gravity and no push-back on
                // contact. A dynamic Rigidbody2D in Unity falls under gravity and is stopped by
                // solid colliders.
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    bool moving = a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null;
                    if (a.gameObject != b.gameObject && moving && a.Overlaps(b))
                    {
                        now.Add((a, b));
                        // Only the start of an overlap is reported. Unity also sends the Stay2D
                        // messages while the overlap lasts and the Exit2D messages when it ends.
                        if (!touching.Contains((a, b)))
                        {
                            Touch(a, b);
                        }
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void Touch(Collider2D a, Collider2D b)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
            {
                foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (self.gameObject.activeInHierarchy && script.started)
                    {
                        if (trigger)
                        {
                            Call(script, "OnTriggerEnter2D", other);
                        }
                        else
                        {
                            Call(script, "OnCollisionEnter2D", new Collision2D(other));
                        }
                    }
                }
            }
        }
    }
}
