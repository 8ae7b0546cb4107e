// Stand-in for the Unity engine's player loop, written for this project: the host registers the
// scenes and runs the frames; lifecycle methods are found by name as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const double Step = 0.02;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string method;
            public double at;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Routine> invokes = new List<Routine>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static double time;
        internal static int frame, activeScene = -1, pendingScene = -1, pendingFrame;
        static AsyncOperation pendingOperation;
        static bool holding;

        /// <summary>Set by Application.Quit; the host stops reading commands.</summary>
        public static bool quit;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Takes the object and its children out of every scene, as a prefab asset.</summary>
        public static void Prefab(GameObject root)
        {
            root.prefab = true;
            foreach (Transform child in root.transform.children) Prefab(child.gameObject);
        }

        public static void Run(double seconds)
        {
            for (double t = 0; t < seconds - 1e-9; t += Step) Frame();
        }

        /// <summary>Holds the key down for one frame.</summary>
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
            Frame();
        }

        public static void Frame()
        {
            frame++;
            // Every frame here advances a fixed Step of 0.02 s times timeScale, where Unity's
            // deltaTime measures the real time the frame took.
            Time.deltaTime = (float)(Step * Time.timeScale);
            time += Time.deltaTime;
            foreach (Behaviour b in Behaviours())
            {
                if (b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (Behaviour b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            }
            foreach (Routine r in routines.ToArray())
            {
                if (r.frame < frame && time >= r.at - 1e-6 && routines.Contains(r) && !Advance(r)) routines.Remove(r);
            }
            foreach (Routine r in invokes.ToArray())
            {
                if (time < r.at - 1e-6) continue;
                invokes.Remove(r);
                if (!r.owner.destroyed) Call(r.owner, r.method);
            }
            foreach (Behaviour b in Behaviours())
            {
                if (b.isActiveAndEnabled) b.Tick();
            }
            EndFrame();
        }

        static void EndFrame()
        {
            pressed.Clear();
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene >= 0 && frame >= pendingFrame)
            {
                int index = pendingScene;
                pendingScene = -1;
                if (pendingOperation != null) pendingOperation.isDone = true;
                LoadNow(index);
            }
            objects.RemoveAll(go => go.destroyed || go.prefab);
            routines.RemoveAll(r => r.owner.destroyed);
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in SceneObjects()) DestroyNow(go);
            activeScene = index;
            holding = true;
            scenes[index].build();
            holding = false;
            foreach (GameObject root in Roots()) Activate(root);
        }

        /// <summary>Switches to the scene at the end of the frame, or of the next one for a load in the background.</summary>
        internal static AsyncOperation Load(int index, int framesLater)
        {
            pendingScene = index;
            pendingFrame = frame + framesLater;
            return pendingOperation = framesLater > 0 ? new AsyncOperation() : null;
        }

        internal static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(go => !go.destroyed && !go.prefab).ToArray();

        internal static GameObject[] Roots() => SceneObjects().Where(go => go.transform.parent == null).ToArray();

        static List<Behaviour> Behaviours()
        {
            var found = new List<Behaviour>();
            foreach (GameObject go in SceneObjects())
            {
                if (go.activeInHierarchy) found.AddRange(go.components.OfType<Behaviour>());
            }
            return found;
        }

        /// <summary>Awake and OnEnable for the active scripts of the object and its children.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray()) Wake(b);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go, bool destroying)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray()) Sleep(b, true);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (destroying || child.gameObject.activeSelf) Deactivate(child.gameObject, destroying);
            }
            if (destroying) go.destroyed = true;
        }

        internal static void Wake(Behaviour b)
        {
            if (holding || b.gameObject.prefab || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.live && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Call(b, "OnEnable");
            }
        }

        /// <summary>OnDisable; the object's coroutines stop when the object itself goes inactive.</summary>
        internal static void Sleep(Behaviour b, bool stopRoutines)
        {
            if (stopRoutines) routines.RemoveAll(r => ReferenceEquals(r.owner, b));
            if (!b.live) return;
            b.live = false;
            Call(b, "OnDisable");
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                Deactivate(go, true);
                go.transform.SetParent(null, false);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b) Sleep(b, true);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>Runs a coroutine to its next yield; false when it has ended.</summary>
        internal static bool Advance(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
            r.frame = frame;
            r.at = r.steps.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            return true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a script's method by name, private ones too; an exception is printed and the frame goes on.</summary>
        internal static void Call(Behaviour target, string name, object argument = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(Behaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = method;
            }
            if (method == null) return;
            ParameterInfo[] parameters = method.GetParameters();
            try
            {
                object[] arguments = parameters.Length == 0 ? null
                    : new[] { argument is IConvertible && parameters[0].ParameterType.IsPrimitive ? Convert.ChangeType(argument, parameters[0].ParameterType) : argument };
                method.Invoke(target, arguments);
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        static void Report(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        /// <summary>
        /// A meets B. Nothing happens unless both are active with an enabled collider. A character
        /// controller hitting a solid collider gets OnControllerColliderHit; else two solid colliders
        /// each get OnCollisionEnter; where either is a trigger, each also gets OnTriggerEnter.
        /// </summary>
        public static void Touch(GameObject a, GameObject b)
        {
            // No Rigidbody is checked here, while in Unity trigger and collision messages need a
            // Rigidbody on at least one of the two objects, and OnControllerColliderHit comes only
            // from CharacterController.Move.
            if (!a.activeInHierarchy || !b.activeInHierarchy || Collider(a, null) == null || Collider(b, null) == null) return;
            Collider solidB = Collider(b, false);
            if (a.GetComponent<CharacterController>() is CharacterController controller && controller.enabled && solidB != null)
            {
                a.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = solidB });
            }
            else if (Collider(a, false) != null && solidB != null)
            {
                a.SendMessage("OnCollisionEnter", new Collision { gameObject = b });
                b.SendMessage("OnCollisionEnter", new Collision { gameObject = a });
            }
            if (Collider(a, true) != null || Collider(b, true) != null)
            {
                a.SendMessage("OnTriggerEnter", Collider(b, null));
                b.SendMessage("OnTriggerEnter", Collider(a, null));
            }
        }

        static Collider Collider(GameObject go, bool? trigger) =>
            go.components.OfType<Collider>().FirstOrDefault(c => c.enabled && (trigger == null || c.isTrigger == trigger));
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only Escape is defined in this stub, unlike Unity's KeyCode, which has a member for each
    /// key.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.pressed.Contains(key);
        /// <summary>
        /// GetKeyDown is the same test as GetKey here, and pressed is cleared after each frame, so
        /// a key reads as held only on the frame of Press; in Unity, GetKey stays true for every
        /// frame the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
    }

    public class AsyncOperation
    {
        /// <summary>
        /// allowSceneActivation is never read by Engine.Load, so setting it to false does not hold
        /// back the switch as it does in Unity.
        /// </summary>
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }
}
