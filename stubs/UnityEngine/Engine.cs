// Host-only stand-in for Unity's player loop: the scene's objects, the lifecycle messages in
// Unity's order, coroutines, destruction, scene loading and the frame step. Written from
// the calls in src/ and the host, not from Unity's code.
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
        public const float FixedStep = 0.02f;

        static List<GameObject> scene = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<Object> toDestroy = new HashSet<Object>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static float fixedAccumulator;

        /// <summary>Host-only: points in the frame where the physics, animator and tween stand-ins hook in.</summary>
        public static event Action AfterFixedStep, BeforeUpdate, AfterUpdate, AfterCoroutines;

        static Engine()
        {
            Physics.Init();
            Animator.Init();
            DG.Tweening.Tween.Init();
        }

        public static int frameCount { get; private set; }
        public static bool quitRequested { get; internal set; }

        internal static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed).ToList(); }

        internal static void Register(GameObject go) { scene.Add(go); }

        internal static void MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
        }

        /// <summary>Host-only: clears the engine's state between runs (tests).</summary>
        public static void Reset()
        {
            ClearScene();
            fixedAccumulator = 0;
            quitRequested = false;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Application.targetFrameRate = -1;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            ResetHooks?.Invoke();
        }

        /// <summary>Host-only: stand-ins that keep state across frames clear it here.</summary>
        public static event Action ResetHooks;

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            methods[(type, name)] = found;
            return found;
        }

        internal static void Log(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            string frame = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n  " + frame);
        }

        /// <summary>Runs a callback from the host or a stand-in, printing an exception as Unity logs it.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Log(e); }
        }

        static void Call(Behaviour b, MethodInfo m, object[] args)
        {
            try
            {
                object[] pass = m.GetParameters().Length == 0 ? null : args;
                object result = m.Invoke(b, pass);
                if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (Exception e) { Log(e); }
        }

        /// <summary>Sends a message to the enabled behaviours of an active object, private methods too.</summary>
        public static void Send(GameObject go, string message, params object[] args)
        {
            if (go == null || go.isPrefab || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour b) || !b.enabled || c.destroyed) continue;
                // Unlike Unity's SendMessage, which by default logs an error when no component has
                // the method, a message that nothing handles is dropped silently here.
                MethodInfo m = FindMethod(c.GetType(), message);
                if (m != null) Call(b, m, args);
            }
        }

        static void Broadcast(string message, bool startedOnly)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                {
                    if (!(c is MonoBehaviour b) || !b.enabled || c.destroyed || (startedOnly && !b.started)) continue;
                    MethodInfo m = FindMethod(c.GetType(), message);
                    if (m != null) Call(b, m, null);
                }
            }
        }

        static void Awake(GameObject go)
        {
            if (go.awoken || go.isPrefab || !go.activeInHierarchy) return;
            go.awoken = true;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour b && FindMethod(c.GetType(), "Awake") is MethodInfo m) Call(b, m, null);
            foreach (Transform child in go.transform.children.ToList()) Awake(child.gameObject);
        }

        static void Validate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour b && FindMethod(c.GetType(), "OnValidate") is MethodInfo m) Call(b, m, null);
            foreach (Transform child in go.transform.children.ToList()) Validate(child.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (loading || go.isPrefab || !go.awoken || !(c is MonoBehaviour b)) return;
            if (FindMethod(c.GetType(), "Awake") is MethodInfo m && go.activeInHierarchy) Call(b, m, null);
        }

        internal static void Activated(GameObject go)
        {
            if (!loading) Awake(go);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Coroutine c in coroutines)
                if (!c.owner.gameObject.activeInHierarchy) c.stopped = true;
        }

        /// <summary>Runs OnValidate then Awake on a new hierarchy (a loaded scene's roots or an instantiated copy).</summary>
        internal static void Wake(IEnumerable<GameObject> roots)
        {
            List<GameObject> list = roots.ToList();
            foreach (GameObject go in list) Validate(go);
            foreach (GameObject go in list) Awake(go);
        }

        static void RunStarts()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (!go.awoken) Awake(go);
                foreach (Component c in go.components.ToList())
                {
                    if (!(c is MonoBehaviour b) || !b.enabled || b.started || c.destroyed) continue;
                    b.started = true;
                    if (FindMethod(c.GetType(), "Start") is MethodInfo m) Call(b, m, null);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.routines.Push(routine);
            // Unity logs an error when a coroutine is started on an inactive object, but this stub
            // returns, without a message, a coroutine that never runs.
            if (!owner.gameObject.activeInHierarchy) return c;
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                while (c.routines.Count > 0)
                {
                    IEnumerator top = c.routines.Peek();
                    if (!top.MoveNext())
                    {
                        c.routines.Pop();
                        continue;
                    }
                    object current = top.Current;
                    c.resumeFrame = frameCount + 1;
                    c.resumeTime = 0;
                    if (current is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
                    else if (current is IEnumerator nested) { c.routines.Push(nested); continue; }
                    // Any other yielded value, a Coroutine included, resumes next frame here,
                    // whereas Unity waits for a yielded Coroutine to finish and holds
                    // WaitForFixedUpdate or WaitForEndOfFrame until their points in the loop.
                    return;
                }
            }
            catch (Exception e) { Log(e); }
            c.stopped = true;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                GameObject go = c.owner.gameObject;
                if (c.stopped || c.owner.destroyed || go == null || !go.activeInHierarchy) { c.stopped = true; continue; }
                if (frameCount < c.resumeFrame || Time.time < c.resumeTime) continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.stopped);
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) toDestroy.Add(obj);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void ClearScene()
        {
            foreach (GameObject go in scene) MarkDestroyed(go);
            scene.Clear();
            coroutines.Clear();
            toDestroy.Clear();
        }

        /// <summary>
        /// No OnDisable or OnDestroy message reaches destroyed objects here, while Unity sends
        /// them.
        /// </summary>
        static void RemoveDestroyed()
        {
            foreach (Object obj in toDestroy.ToList())
            {
                if (obj is GameObject go)
                {
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    MarkDestroyed(go);
                }
                else if (obj is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else obj.destroyed = true;
            }
            toDestroy.Clear();
            scene.RemoveAll(g => g.destroyed);
        }

        /// <summary>Host-only: destroys the scene's objects and runs a scene builder, then OnValidate and Awake.</summary>
        internal static void LoadScene(Action builder)
        {
            ClearScene();
            ResetSceneHooks?.Invoke();
            loading = true;
            try { builder(); }
            catch (Exception e) { Log(e); }
            finally { loading = false; }
            Wake(scene.Where(g => g.transform.parent == null).ToList());
        }

        /// <summary>Host-only: stand-ins that hold per-scene state (tweens, contacts) clear it on a load.</summary>
        public static event Action ResetSceneHooks;

        /// <summary>One frame is 1/60 s, or 1/targetFrameRate when that is set.</summary>
        static float FrameLength() { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }

        /// <summary>Host-only: runs one frame.</summary>
        public static void Step()
        {
            float frame = FrameLength();
            Time.unscaledDeltaTime = frame;
            RunStarts();
            fixedAccumulator += frame * Time.timeScale;
            while (fixedAccumulator >= FixedStep - 1e-6f)
            {
                fixedAccumulator -= FixedStep;
                Time.deltaTime = FixedStep;
                Broadcast("FixedUpdate", true);
                AfterFixedStep?.Invoke();
                RunStarts();
            }
            Time.deltaTime = frame * Time.timeScale;
            Time.time += Time.deltaTime;
            BeforeUpdate?.Invoke();
            // No LateUpdate pass follows Update here, unlike Unity's player loop.
            Broadcast("Update", true);
            AfterUpdate?.Invoke();
            StepCoroutines();
            AfterCoroutines?.Invoke();
            frameCount++;
            RemoveDestroyed();
            Input.EndFrame();
            SceneManager.RunPendingLoad();
        }

        /// <summary>Host-only: runs frames for a span of unscaled seconds.</summary>
        public static void Run(float seconds)
        {
            float frame = FrameLength();
            for (float t = 0; t < seconds - 1e-4f && !quitRequested; t += frame) Step();
        }
    }

    /// <summary>Deep copy for Instantiate: the hierarchy, its components and their fields, with references inside the copy pointed at the copies.</summary>
    static class Cloner
    {
        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            // A Unity Object that is neither a GameObject nor a component comes back uncopied
            // here, where Unity returns a clone of it.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Engine.Wake(new[] { copy });
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            bool rect = source.transform is RectTransform;
            GameObject copy = rect ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field not marked NonSerialized is copied, private ones
                    // included, while Unity copies only what it serializes, such as public fields
                    // and fields marked SerializeField.
                    if (f.IsNotSerialized) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
