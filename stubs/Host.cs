// Stand-in for what the engine does as host, plainly: a loop that a start or a test steps a frame
// at a time (Awake, Start, FixedUpdate, physics, Update, animators, coroutines, destroys), the
// messages it sends to scripts by name, loading and clearing a scene. Not an engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float waitUntil;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int loading;

        /// <summary>Seconds of game time that one frame (and one physics step) lasts.</summary>
        public static float frameTime = 0.02f;

        /// <summary>
        /// Builds objects as a scene or prefab loads: Awake runs once everything built is in place,
        /// for the behaviours on active objects.
        /// </summary>
        public static void Load(Action build)
        {
            loading++;
            try { build(); }
            finally { loading--; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Wake(go);
        }

        /// <summary>Clears the scene for the next one, keeping the objects marked DontDestroyOnLoad.</summary>
        public static void ClearScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) DestroyNow(go);
            destroyQueue.Clear();
            Physics.overlaps.Clear();
        }

        /// <summary>Steps the loop for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += frameTime) Step();
        }

        public static void Step()
        {
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started) continue;
                mb.started = true;
                Send(mb, "Start");
            }
            // Each step sends FixedUpdate exactly once with the frame's deltaTime, where Unity may
            // run it none or several times in a frame on its fixed step.
            foreach (MonoBehaviour mb in Live().Where(mb => mb.started)) Send(mb, "FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            // No LateUpdate is sent in this loop, unlike Unity.
            foreach (MonoBehaviour mb in Live().Where(mb => mb.started)) Send(mb, "Update");
            foreach (GameObject go in objects.ToArray())
                foreach (Animator animator in go.components.OfType<Animator>().ToArray())
                    if (animator.enabled && go.activeInHierarchy) animator.Tick(Time.deltaTime);
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && Time.time >= co.waitUntil) Advance(co);
            coroutines.RemoveAll(co => co.done);
            Input.EndFrame();
            foreach (Object obj in destroyQueue.ToArray()) DestroyNow(obj);
            destroyQueue.Clear();
        }

        static List<MonoBehaviour> Live()
        {
            return behaviours.Where(mb => mb.awoken && mb.enabled && mb && mb.gameObject.activeInHierarchy).ToList();
        }

        internal static void Wake(GameObject go)
        {
            if (loading > 0 || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.awoken) continue;
                mb.awoken = true;
                Send(mb, "Awake");
            }
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogError(e);
                return;
            }
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds, a nested coroutine or IEnumerator included,
            // only resumes on the next step; unlike Unity, the nested routine is neither run nor
            // waited for.
            co.waitUntil = wait == null ? Time.time + Time.deltaTime / 2 : Time.time + wait.seconds;
        }

        /// <summary>
        /// Calls the named method on the behaviour if its type has one, as the engine sends its
        /// messages. An exception is logged and the frame goes on.
        /// </summary>
        internal static void Send(MonoBehaviour mb, string method, params object[] args)
        {
            MethodInfo info = Method(mb.GetType(), method, args.Length);
            if (info == null) return;
            try
            {
                info.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(mb.name + "." + method + ": " + e.InnerException);
            }
        }

        /// <summary>
        /// A message no behaviour takes is dropped silently here, where Unity's SendMessage logs an
        /// error by default.
        /// </summary>
        internal static void SendMessage(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Send(mb, method, args);
        }

        static MethodInfo Method(Type type, string name, int count)
        {
            var key = (type, name, count);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
            return methods[key] = found;
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component component = (Component)obj;
                if (component is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                behaviours.Remove(component as MonoBehaviour);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component component in go.components.ToArray()) DestroyNow(component);
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            objects.Remove(go);
        }
    }
}
