// Stand-in for Unity's UnityEngine: the frame loop (Engine), Time and Application.
// The game runs on it here; it plays and renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>
        /// Writes the URL to standard output and opens nothing in this stub, unlike Unity, which
        /// opens it in the browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("open " + url);
        }

        public static void Quit()
        {
            Engine.quitPending = true;
        }

        /// <summary>
        /// Only records the index. At the end of the frame the stub destroys the root objects not
        /// kept by DontDestroyOnLoad and sends OnLevelWasLoaded, but builds no scene content,
        /// unlike Unity, which loads the level's objects.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.levelToLoad = index;
        }
    }

    // The engine's own part: the start program and tests drive the frames; game code never calls it.
    public static class Engine
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> awaitingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int, bool), MethodInfo> methods = new Dictionary<(Type, string, int, bool), MethodInfo>();

        // Counts step phases, so that no coroutine steps twice in one phase.
        static int phase;
        internal static int levelToLoad = -1;
        internal static bool quitPending;

        static bool HasQuit { get; set; }

        internal static List<GameObject> Objects
        {
            get { return objects; }
        }

        public static void Frame(float deltaTime)
        {
            // The step is added without a cap, unlike Unity, which limits a frame's time step by
            // Time.maximumDeltaTime.
            Time.time += deltaTime;
            Time.frameCount++;

            phase++;
            foreach (MonoBehaviour behaviour in awaitingStart.ToArray())
            {
                if (behaviour.destroyed || !IsActive(behaviour))
                {
                    continue;
                }
                awaitingStart.Remove(behaviour);
                behaviour.started = true;
                IEnumerator routine = Send(behaviour, "Start") as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(behaviour, routine, null);
                }
            }
            // Only Update and OnGUI are sent each frame, and OnGUI only once, unlike Unity, which
            // also sends FixedUpdate and LateUpdate and can call OnGUI several times a frame.
            SendToRunning("Update");
            StepCoroutines(false);
            SendToRunning("OnGUI");
            StepCoroutines(true);
            DestroyQueued();

            if (levelToLoad >= 0)
            {
                int level = levelToLoad;
                levelToLoad = -1;
                DestroyRoots(false);
                SendToAll("OnLevelWasLoaded", level);
            }
            if (quitPending)
            {
                quitPending = false;
                SendToAll("OnApplicationQuit");
                DestroyRoots(true);
                HasQuit = true;
            }
        }

        public static void Run(Action beforeEachFrame)
        {
            const double frameSeconds = 1.0 / 60.0;
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            double previous = 0;
            while (!HasQuit)
            {
                if (beforeEachFrame != null)
                {
                    beforeEachFrame();
                }
                double now = clock.Elapsed.TotalSeconds;
                Frame((float)(now - previous));
                previous = now;
                double wait = previous + frameSeconds - clock.Elapsed.TotalSeconds;
                if (wait > 0 && !HasQuit)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
        }

        internal static void Register(GameObject gameObject)
        {
            objects.Add(gameObject);
        }

        internal static void AddBehaviour(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            awaitingStart.Add(behaviour);
            Send(behaviour, "Awake");
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        static bool IsActive(MonoBehaviour behaviour)
        {
            return (object)behaviour.gameObject == null || behaviour.gameObject.active;
        }

        static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.destroyed)
                {
                    Send(behaviour, message, args);
                }
            }
        }

        // Destroys every root object (with its children), or all but those kept by DontDestroyOnLoad.
        static void DestroyRoots(bool evenKept)
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                if ((object)gameObject.transform.parent == null && (evenKept || !gameObject.keepOnLoad))
                {
                    DestroyNow(gameObject);
                }
            }
            DestroyQueued();
        }

        static void SendToRunning(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.destroyed && behaviour.started && behaviour.enabled && IsActive(behaviour))
                {
                    Send(behaviour, message);
                }
            }
        }

        // Sends a message found by name, most derived type first; returns what the method returned.
        static object Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message, args.Length, false);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name, int arity, bool coroutine)
        {
            (Type, string, int, bool) key = (type, name, arity, coroutine);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Declared))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name == name && parameters.Length == arity && !method.IsGenericMethodDefinition
                        && (coroutine ? typeof(IEnumerator).IsAssignableFrom(method.ReturnType) : arity == 0 || parameters[0].ParameterType == typeof(int)))
                    {
                        found = method;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, bool hasValue, object value)
        {
            MethodInfo method = methodName == null ? null : FindMethod(owner.GetType(), methodName, hasValue ? 1 : 0, true);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(owner, hasValue ? new object[] { value } : null);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
            return routine == null ? null : StartCoroutine(owner, routine, methodName);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (ReferenceEquals(coroutine.owner, owner) && (methodName == null || coroutine.methodName == methodName))
                {
                    coroutine.done = true;
                }
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            phase++;
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.destroyed)
                {
                    coroutine.done = true;
                }
                if (!coroutine.done && coroutine.steppedInPhase != phase && IsActive(coroutine.owner) && coroutine.IsReady(endOfFrame))
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine coroutine)
        {
            coroutine.steppedInPhase = phase;
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (coroutine.done)
            {
                return;
            }
            if (!more)
            {
                coroutine.done = true;
                // A routine that waits on this one goes on at once, as in Unity.
                foreach (Coroutine waiting in coroutines.ToArray())
                {
                    if (!waiting.done && ReferenceEquals(waiting.waitingOn, coroutine) && waiting.steppedInPhase != phase
                        && !waiting.owner.destroyed && IsActive(waiting.owner))
                    {
                        Step(waiting);
                    }
                }
                return;
            }
            coroutine.waitingOn = coroutine.routine.Current;
            coroutine.yieldFrame = Time.frameCount;
            WaitForSeconds wait = coroutine.waitingOn as WaitForSeconds;
            if (wait != null)
            {
                coroutine.resumeTime = Time.time + wait.seconds;
            }
        }

        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject gameObject = obj as GameObject;
            Component component = obj as Component;
            if ((object)gameObject != null)
            {
                List<GameObject> dying = new List<GameObject>();
                CollectTree(gameObject.transform, dying);
                foreach (GameObject each in dying)
                {
                    foreach (Component part in each.components.ToArray())
                    {
                        if (part is MonoBehaviour && !part.destroyed)
                        {
                            Send((MonoBehaviour)part, "OnDestroy");
                        }
                    }
                }
                gameObject.transform.parent = null;
                foreach (GameObject each in dying)
                {
                    each.destroyed = true;
                    objects.Remove(each);
                    foreach (Component part in each.components)
                    {
                        MarkDestroyed(part);
                    }
                }
            }
            else if ((object)component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                if (component is MonoBehaviour)
                {
                    Send((MonoBehaviour)component, "OnDestroy");
                }
                MarkDestroyed(component);
                if ((object)component.gameObject != null)
                {
                    component.gameObject.components.Remove(component);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void CollectTree(Transform transform, List<GameObject> into)
        {
            into.Add(transform.gameObject);
            foreach (Transform child in transform.children)
            {
                CollectTree(child, into);
            }
        }

        static void MarkDestroyed(Component component)
        {
            component.destroyed = true;
            MonoBehaviour behaviour = component as MonoBehaviour;
            if ((object)behaviour != null)
            {
                behaviours.Remove(behaviour);
                awaitingStart.Remove(behaviour);
                StopCoroutines(behaviour, null);
            }
        }
    }
}
