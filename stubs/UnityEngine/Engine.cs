// A stand-in for the Unity engine: the host's part. It holds the world of GameObjects, builds the
// scenes by the builders registered for them, and steps a frame: Awake, Start, FixedUpdate,
// contacts, Update, coroutines, timed destroys and scene loads. An exception in a script is
// written out and the frame goes on, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
        }

        class Timer
        {
            public Object target;
            public float time;
        }

        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<GameObject> world = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static int frame;

        /// <summary>The scene loaded last.</summary>
        public static string Scene { get; private set; }

        /// <summary>Seconds stepped since the start or the last Reset, whatever the timeScale.</summary>
        public static float Clock { get; private set; }

        /// <summary>Each exception that a script threw, as it was written out.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Raised with the scene's name each time a scene has been built.</summary>
        public static event Action<string> Loaded;

        /// <summary>Every object of the world, active or not.</summary>
        public static List<GameObject> Objects => world.ToList();

        internal static IEnumerable<GameObject> Active => world.Where(o => o.ActiveInHierarchy);

        /// <summary>Registers a scene's builder; the order of registration is the build order.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Loads a scene now: the old objects are gone and the builder makes the new ones.</summary>
        public static void Open(string name)
        {
            Action build = Builder(name);
            Clear();
            Scene = name;
            build();
            Loaded?.Invoke(name);
        }

        /// <summary>Empties the world and the saved values, and sets time and keys back.</summary>
        public static void Reset()
        {
            Clear();
            Scene = null;
            pendingScene = null;
            PlayerPrefs.values.Clear();
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Clock = 0;
            Input.held.Clear();
            Input.before.Clear();
            Errors.Clear();
        }

        /// <summary>One frame of the given length, with these keys held.</summary>
        public static void Step(float seconds, params KeyCode[] keys)
        {
            frame++;
            Input.before = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            Time.deltaTime = seconds * Time.timeScale;
            Clock += seconds;
            // Awake waits for the first Step after an object is made, cloned or given a component.
            // Unity calls it at once from Instantiate, AddComponent or the scene load.
            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started && s.enabled))
            {
                script.started = true;
                Call(script, "Start");
            }
            if (Time.timeScale != 0)
            {
                // FixedUpdate runs exactly once per Step, whatever the step's length. Unity runs
                // it zero or more times a frame on a fixed timestep.
                foreach (MonoBehaviour script in Scripts().Where(s => s.started))
                {
                    Call(script, "FixedUpdate");
                }
                Touch();
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
            {
                Call(script, "Update");
            }
            Resume();
            foreach (Timer timer in timers.ToList())
            {
                timer.time -= Time.deltaTime;
                if (timer.time <= 0)
                {
                    timers.Remove(timer);
                    Kill(timer.target);
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                AsyncOperation operation = pendingOperation;
                pendingScene = null;
                Open(name);
                if (operation != null)
                {
                    operation.isDone = true;
                }
            }
        }

        internal static void Join(GameObject obj) => world.Add(obj);

        internal static string SceneName(int index) =>
            index >= 0 && index < scenes.Count ? scenes[index].name : throw new ArgumentException("No scene at build index " + index);

        internal static void LoadAtEndOfFrame(string name, AsyncOperation operation)
        {
            Builder(name);
            pendingScene = name;
            pendingOperation = operation;
        }

        internal static void DestroyLater(Object target, float seconds) => timers.Add(new Timer { target = target, time = seconds });

        internal static List<Collider2D> Colliders() =>
            Active.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>Runs a coroutine to its first yield; it goes on in later frames.</summary>
        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            if (steps.MoveNext())
            {
                routines.Add(new Routine { owner = owner, steps = steps, frame = frame });
            }
        }

        /// <summary>Public fields of a script start as the engine leaves them: empty, not null.</summary>
        internal static void Serialize(MonoBehaviour script)
        {
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.GetValue(script) != null)
                {
                    continue;
                }
                Type type = field.FieldType;
                if (type == typeof(string))
                {
                    field.SetValue(script, "");
                }
                else if (type.IsArray)
                {
                    field.SetValue(script, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(script, Activator.CreateInstance(type));
                }
            }
        }

        /// <summary>A copy of an object, its children and its components' field values.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            copy.transform.parent = parent;
            copy.transform.CopyPlacement(original.transform);
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                // Fields are copied as they stand, so a reference to an object inside the copied
                // hierarchy still points at the original. Unity's Instantiate points such a
                // reference at the copy.
                Component c = (Component)component.CopyFields();
                c.gameObject = copy;
                foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object value = field.GetValue(c);
                    if (value is Array array)
                    {
                        field.SetValue(c, array.Clone());
                    }
                    else if (value is IList || value is IDictionary)
                    {
                        field.SetValue(c, Activator.CreateInstance(field.FieldType, value));
                    }
                    else if (value is Material material)
                    {
                        field.SetValue(c, new Material { color = material.color });
                    }
                }
                if (c is MonoBehaviour script)
                {
                    script.awoken = false;
                    script.started = false;
                }
                copy.components.Add(c);
            }
            foreach (Transform child in original.transform.children.ToList())
            {
                Clone(child.gameObject, copy.transform);
            }
            return copy;
        }

        static Action Builder(string name) =>
            scenes.FirstOrDefault(s => s.name == name).build ?? throw new ArgumentException("Scene '" + name + "' has no builder");

        static List<MonoBehaviour> Scripts() => Active.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Call(MonoBehaviour script, string name, object argument = null)
        {
            if (!script.gameObject.ActiveInHierarchy || (name != "Awake" && !script.enabled))
            {
                return;
            }
            (Type, string) key = (script.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, script.GetType().Name + "." + name + " on " + script.name);
            }
        }

        static void Report(Exception e, string where)
        {
            string line = e.GetType().Name + " in " + where + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim();
            Errors.Add(line);
            Console.Error.WriteLine(line);
        }

        static void Resume()
        {
            foreach (Routine routine in routines.Where(r => r.frame < frame).ToList())
            {
                if (routine.owner.Gone || !routine.owner.gameObject.ActiveInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (!(routine.steps.Current is AsyncOperation operation && !operation.isDone))
                {
                    // Only an unfinished AsyncOperation holds a coroutine back. Any other yielded
                    // value, a wait in seconds included, resumes it the next frame, unlike Unity.
                    try
                    {
                        if (!routine.steps.MoveNext())
                        {
                            routines.Remove(routine);
                        }
                    }
                    catch (Exception e)
                    {
                        routines.Remove(routine);
                        Report(e, "a coroutine of " + routine.owner.name);
                    }
                }
            }
        }

        /// <summary>
        /// Each pair of colliders of two bodies is weighed in its turn: a pair that overlaps gets
        /// Enter, then Stay in later frames, and Exit once it no longer does. A trigger on either
        /// side makes it OnTrigger…2D, else OnCollision…2D.
        /// </summary>
        static void Touch()
        {
            List<Collider2D> all = Colliders();
            List<GameObject> bodies = all.Select(c => c.Body).ToList();
            HashSet<(Collider2D, Collider2D)> seen = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i];
                    Collider2D b = all[j];
                    if (bodies[i] == bodies[j])
                    {
                        continue;
                    }
                    (Collider2D, Collider2D) key = (a, b);
                    bool had = contacts.TryGetValue(key, out bool wasTrigger);
                    if (!(Usable(a) && Usable(b) && a.Overlaps(b)))
                    {
                        continue;
                    }
                    seen.Add(key);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (had && wasTrigger != trigger)
                    {
                        Send(a, b, wasTrigger, "Exit");
                        had = false;
                    }
                    contacts[key] = trigger;
                    Send(a, b, trigger, had ? "Stay" : "Enter");
                }
            }
            foreach ((Collider2D, Collider2D) key in contacts.Keys.Where(k => !seen.Contains(k)).ToList())
            {
                Send(key.Item1, key.Item2, contacts[key], "Exit");
                contacts.Remove(key);
            }
        }

        static bool Usable(Collider2D c) => c.enabled && c.gameObject.ActiveInHierarchy;

        static void Send(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Deliver(a, message, trigger ? b : (object)new Collision2D(b));
            Deliver(b, message, trigger ? a : (object)new Collision2D(a));
        }

        static void Deliver(Collider2D to, string message, object other)
        {
            foreach (GameObject receiver in new[] { to.gameObject, to.Body }.Distinct().Where(o => !o.Gone))
            {
                foreach (MonoBehaviour script in receiver.components.OfType<MonoBehaviour>().ToList())
                {
                    Call(script, message, other);
                }
            }
        }

        static void Kill(Object target)
        {
            // No OnDisable or OnDestroy message reaches the removed scripts, unlike Unity, which
            // sends OnDestroy.
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject obj = (GameObject)target;
            if (obj.destroyed)
            {
                return;
            }
            foreach (Transform child in obj.transform.children.ToList())
            {
                Kill(child.gameObject);
            }
            obj.transform.parent?.children.Remove(obj.transform);
            obj.destroyed = true;
            world.Remove(obj);
        }

        static void Clear()
        {
            foreach (GameObject obj in world)
            {
                obj.destroyed = true;
            }
            world.Clear();
            routines.Clear();
            timers.Clear();
            contacts.Clear();
        }
    }
}
