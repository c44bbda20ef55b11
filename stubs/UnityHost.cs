// Stand-in for the Unity player loop: the host's one class (example/ and the tests). It keeps the scene's
// objects, runs frames (awake and start, fixed step with triggers, Update, coroutines, LateUpdate, deferred
// destroys), takes keys and mouse axes for the coming frames, and clears every object and static state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class UnityHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> tapped = new HashSet<KeyCode>();
        private static readonly HashSet<int> pendingClicks = new HashSet<int>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static int frame;

        /// <summary>
        /// The folder that Application.persistentDataPath gives.
        /// </summary>
        public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin");

        /// <summary>
        /// True once Application.Quit has been called.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Errors logged by Debug.LogError and exceptions thrown by messages and coroutines.
        /// </summary>
        public static List<string> Errors { get; } = new List<string>();

        internal static float Realtime { get; private set; }

        /// <summary>
        /// Runs one frame of the given length in seconds.
        /// </summary>
        public static void Frame(float length = 0.1f)
        {
            frame++;
            Realtime += length;
            Time.unscaledDeltaTime = length;
            Time.deltaTime = length * Time.timeScale;
            Input.down.UnionWith(pendingDown);
            Input.held.UnionWith(pendingDown);
            Input.mouseDown.UnionWith(pendingClicks);
            pendingDown.Clear();
            pendingClicks.Clear();

            // Awake waits for the next Frame here, and only objects that are active by then get
            // it; Unity calls Awake at once when an active object is created, instantiated or
            // given a component.
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.awoken && b.enabled && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // FixedUpdate and the physics step run exactly once per frame with the frame's
            // deltaTime, whereas Unity runs them zero or more times per frame at a fixed timestep.
            SendAll("FixedUpdate");
            StepPhysics();
            SceneManager.Advance();
            SendAll("Update");
            StepRoutines();
            SendAll("LateUpdate");

            foreach (Object obj in toDestroy.ToArray())
            {
                if (obj is GameObject go)
                {
                    DestroyNow(go);
                }
                else if (obj is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
            toDestroy.Clear();
            Input.down.Clear();
            Input.mouseDown.Clear();
            Input.held.ExceptWith(tapped);
            tapped.Clear();
        }

        /// <summary>
        /// Runs frames of the given length until the given time has passed.
        /// </summary>
        public static void Run(float seconds, float frameLength = 0.1f)
        {
            for (float time = 0; time < seconds - 1e-4f; time += frameLength)
            {
                Frame(frameLength);
            }
        }

        /// <summary>
        /// Presses a key for the next frame only.
        /// </summary>
        public static void Press(KeyCode key)
        {
            pendingDown.Add(key);
            tapped.Add(key);
        }

        /// <summary>
        /// Holds a key from the next frame until Release.
        /// </summary>
        public static void Hold(KeyCode key) => pendingDown.Add(key);

        public static void Release(KeyCode key) => Input.held.Remove(key);

        /// <summary>
        /// Clicks a mouse button in the next frame.
        /// </summary>
        public static void Click(int button = 0) => pendingClicks.Add(button);

        /// <summary>
        /// Sets the "Mouse X" and "Mouse Y" axes for the coming frames.
        /// </summary>
        public static void SetMouse(float x, float y)
        {
            Input.mouseX = x;
            Input.mouseY = y;
        }

        /// <summary>
        /// Keeps a GameObject and its children out of the scene, as a prefab: no find returns it and no frame
        /// runs it; Instantiate puts a live copy into the scene.
        /// </summary>
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform)
            {
                Prefab(child.gameObject);
            }
        }

        /// <summary>
        /// Gives an animator a state machine behaviour, as its controller would.
        /// </summary>
        public static void AddStateBehaviour(Animator animator, StateMachineBehaviour behaviour) => animator.behaviours.Add(behaviour);

        /// <summary>
        /// Clears every object and all static state; persistentDataPath is kept.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            toDestroy.Clear();
            routines.Clear();
            touching.Clear();
            pendingDown.Clear();
            tapped.Clear();
            pendingClicks.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.mouseDown.Clear();
            SetMouse(0, 0);
            Time.timeScale = 1f;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Screen.Reset();
            PlayerPrefs.Reset();
            SceneManager.Reset();
            QuitRequested = false;
            Errors.Clear();
            Realtime = 0;
            frame = 0;
        }

        internal static IEnumerable<T> Find<T>(bool includeInactive) where T : Object
        {
            foreach (GameObject go in objects.ToArray().Where(o => includeInactive || o.activeInHierarchy))
            {
                if (go is T match)
                {
                    yield return match;
                }
                foreach (T component in go.components.OfType<T>().ToArray())
                {
                    yield return component;
                }
            }
        }

        /// <summary>
        /// The routine starts even on an inactive object and is only stopped at the next routine
        /// step; Unity refuses to start a coroutine on an inactive GameObject and logs an error.
        /// </summary>
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            routines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject go)
            {
                GameObject copy = CloneObject(go, parent);
                copy.name += "(Clone)";
                // The clone's root is made active even when the original is inactive; Unity's
                // Instantiate keeps the original's active state.
                copy.activeSelfFlag = true;
                return copy;
            }
            // A component is copied alone and attached to nothing; Unity's Instantiate of a
            // component clones its whole GameObject and returns the matching component on the
            // copy.
            return original.ShallowCopy();
        }

        // removes every root object not kept with DontDestroyOnLoad
        internal static void Unload()
        {
            foreach (GameObject go in objects.ToArray().Where(o => o.transform.parent == null && !o.keepOnLoad))
            {
                DestroyNow(go);
            }
        }

        private static GameObject CloneObject(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelfFlag = original.activeSelfFlag };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                // Fields are copied shallowly, so references to objects inside the original
                // hierarchy still point at the original; Unity remaps such references to the
                // corresponding objects in the clone.
                Component clone = (Component)component.ShallowCopy();
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = false;
                    behaviour.started = false;
                }
                // a copied event starts with no run-time listeners
                for (Type type = clone.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (typeof(UnityEventBase).IsAssignableFrom(field.FieldType))
                        {
                            field.SetValue(clone, Activator.CreateInstance(field.FieldType));
                        }
                    }
                }
                copy.Attach(clone);
            }
            foreach (Transform child in original.transform)
            {
                CloneObject(child.gameObject, copy.transform);
            }
            copy.transform.SetParent(parent);
            return copy;
        }

        private static void DestroyNow(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                DestroyNow(child.gameObject);
            }
            // Neither OnDisable nor OnDestroy is sent here, while Unity sends them to destroyed
            // behaviours that were active.
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
            go.transform.SetParent(null);
        }

        private static MonoBehaviour[] Behaviours() => Find<MonoBehaviour>(false).ToArray();

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
                {
                    Send(behaviour, message);
                }
            }
        }

        // calls a message by name whatever its access; an exception is logged and the frame goes on
        private static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[(type, message)] = method;
            }
            if (method == null || behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        // moves rigidbodies, then sends trigger messages to both sides of each pair that starts or stops overlapping
        private static void StepPhysics()
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // A pair counts only when a collider on a Rigidbody's object meets a trigger collider
            // on another object; Unity also raises trigger messages when the Rigidbody's own
            // collider is the trigger and the other collider is a plain one.
            Collider[] triggers = Find<Collider>(false).Where(c => c.isTrigger).ToArray();
            foreach (Rigidbody body in Find<Rigidbody>(false))
            {
                // Velocity is applied as is, with no gravity, drag or collision response such as
                // Unity's physics would add.
                body.transform.position += body.velocity * Time.deltaTime;
                foreach (Collider own in body.gameObject.components.OfType<Collider>())
                {
                    foreach (Collider trigger in triggers.Where(t => t.gameObject != body.gameObject && own.Overlaps(t)))
                    {
                        now.Add((own, trigger));
                    }
                }
            }
            foreach ((Collider own, Collider trigger) in now.Except(touching).ToArray())
            {
                SendTrigger("OnTriggerEnter", own, trigger);
            }
            foreach ((Collider own, Collider trigger) in touching.Except(now).ToArray())
            {
                if (own && trigger && own.gameObject.activeInHierarchy && trigger.gameObject.activeInHierarchy)
                {
                    SendTrigger("OnTriggerExit", own, trigger);
                }
            }
            touching = now;
        }

        // trigger messages reach disabled behaviours too
        private static void SendTrigger(string message, Collider own, Collider trigger)
        {
            foreach (MonoBehaviour behaviour in trigger.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(behaviour, message, own);
            }
            foreach (MonoBehaviour behaviour in own.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(behaviour, message, trigger);
            }
        }

        private static void StepRoutines()
        {
            foreach (Coroutine coroutine in routines.ToArray())
            {
                if (!coroutine.done && (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy))
                {
                    // a routine stops when its object is deactivated or destroyed
                    coroutine.done = true;
                }
                if (coroutine.done)
                {
                    routines.Remove(coroutine);
                    continue;
                }
                if (coroutine.waitFrame == frame)
                {
                    continue;
                }
                switch (coroutine.waitingFor)
                {
                    case WaitForSeconds _:
                        coroutine.waitLeft -= Time.deltaTime;
                        break;
                    case WaitForSecondsRealtime _:
                        coroutine.waitLeft -= Time.unscaledDeltaTime;
                        break;
                    case Coroutine other when !other.done:
                    case AsyncOperation operation when !operation.isDone:
                        continue;
                }
                if (coroutine.waitLeft <= 1e-4f)
                {
                    Advance(coroutine);
                }
            }
        }

        // runs the routine to its next yield; a yielded IEnumerator runs nested at once
        private static void Advance(Coroutine coroutine)
        {
            while (coroutine.stack.Count > 0)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    break;
                }
                if (!more)
                {
                    coroutine.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                coroutine.waitingFor = top.Current;
                coroutine.waitFrame = frame;
                coroutine.waitLeft = top.Current is WaitForSeconds scaled ? scaled.seconds : top.Current is WaitForSecondsRealtime real ? real.seconds : 0;
                return;
            }
            coroutine.done = true;
        }
    }
}
