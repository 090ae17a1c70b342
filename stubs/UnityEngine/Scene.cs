// Stand-in for the Unity engine: the player loop (lifecycle messages found by name, coroutines, delayed
// Destroy, Instantiate of whole hierarchies) and EngineHost, the calls the host program makes.
// Own code, written from the game's callers; no renderer, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host (the Unity player's part) calls: frames, assets, keys, quitting.</summary>
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;

        /// <summary>The root objects of the scene, in creation order.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return Scene.roots; } }

        /// <summary>Set by Application.Quit; the host then calls Quit and ends.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers an asset that Resources.Load serves under path.</summary>
        public static void RegisterAsset(string path, Object asset)
        {
            Resources.assets[path] = asset;
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.down.Add(key);
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, then the end-of-frame destroys.</summary>
        public static void Step(float deltaTime = FrameTime)
        {
            Time.frameCount++;
            Time.now += deltaTime;
            Time.deltaTime = deltaTime;
            Scene.RunStarts();
            Scene.fixedAccumulator += deltaTime;
            // FixedUpdate runs once for every whole fixed step that fits in the gathered time,
            // with no cap, while Unity limits the steps in one frame by Time.maximumDeltaTime.
            while (Scene.fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                Scene.fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Scene.Broadcast("FixedUpdate");
            }
            Time.deltaTime = deltaTime;
            Scene.Broadcast("Update");
            Scene.RunCoroutines();
            Input.down.Clear();
            EndOfFrame();
        }

        /// <summary>Carries out the pending Destroy calls, as at the end of a frame.</summary>
        public static void EndOfFrame()
        {
            Scene.FlushDestroys();
        }

        /// <summary>Sends OnApplicationQuit to the active scripts, as the player does before it ends.</summary>
        public static void Quit()
        {
            Scene.Broadcast("OnApplicationQuit");
        }
    }

    internal static class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<Object> pendingDestroy = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static float fixedAccumulator;

        /// <summary>
        /// The method of that name on the most derived type that declares one (private ones too), with
        /// the given number of parameters (-1: zero or one).
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out var found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && !m.IsGenericMethod &&
                    (parameters < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == parameters));
            }
            methods[key] = found;
            return found;
        }

        internal static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void Call(Component c, string message)
        {
            var m = FindMethod(c.GetType(), message, 0);
            if (m != null) Invoke(c, m, null);
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<GameObject>(roots.Where(r => r.activeSelf).Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                yield return go;
                var children = go.transform.children;
                for (int i = children.Count - 1; i >= 0; i--)
                    if (children[i].gameObject.activeSelf) stack.Push(children[i].gameObject);
            }
        }

        /// <summary>Awake (once), then OnEnable when the behaviour is enabled on an active object.</summary>
        internal static void Enable(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && b.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                Call(b, "OnEnable");
                if (b is MonoBehaviour mb && !mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
            }
        }

        internal static void Disable(Component c)
        {
            if (!(c is Behaviour b) || !b.enableCalled) return;
            b.enableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go); else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c.m_GameObject == go) Enable(c);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void RunStarts()
        {
            foreach (var mb in pendingStart.ToArray())
            {
                if (mb.destroyed || !mb.isActiveAndEnabled) continue;
                pendingStart.Remove(mb);
                mb.started = true;
                Call(mb, "Start");
            }
        }

        /// <summary>Sends a message to every enabled script on the objects active when it begins.</summary>
        internal static void Broadcast(string message)
        {
            var targets = new List<(Behaviour, MethodInfo)>();
            foreach (var go in ActiveObjects())
                foreach (var c in go.components)
                    if (c is Behaviour b && FindMethod(b.GetType(), message, 0) is MethodInfo m)
                        targets.Add((b, m));
            foreach (var (b, m) in targets)
                if (!b.destroyed && b.isActiveAndEnabled && (!(b is MonoBehaviour mb) || mb.started || message == "OnApplicationQuit"))
                    Invoke(b, m, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.done = true;
                return;
            }
            co.resumeFrame = Time.frameCount + 1;
            // Only WaitForSeconds delays the resume past the next frame; any other yielded value,
            // a nested IEnumerator or a Coroutine included, resumes on the next frame, unlike
            // Unity, which waits for a nested routine to finish.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        internal static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) continue;
                if (Time.frameCount >= co.resumeFrame && Time.now >= co.resumeAt - 1e-4) Advance(co);
            }
            coroutines.RemoveAll(co => co.done || co.owner.destroyed);
        }

        /// <summary>
        /// Destroys what Destroy marked: a GameObject's scripts get OnDisable and OnDestroy while it
        /// still stands in its parent, then it leaves it; what those destroy is carried out in the
        /// same pass.
        /// </summary>
        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var obj in batch)
                {
                    if (obj.destroyed) continue;
                    if (obj is GameObject go)
                    {
                        DestroyTree(go, go.activeInHierarchy);
                        go.transform.Detach();
                        roots.Remove(go);
                    }
                    else if (obj is Component c && !(c is Transform))
                    {
                        if (c.gameObject.activeInHierarchy) Disable(c);
                        if (c is Behaviour b && b.awoken) Call(c, "OnDestroy");
                        c.destroyed = true;
                        c.gameObject.components.Remove(c);
                    }
                    else if (!(obj is Component))
                    {
                        obj.destroyed = true;
                    }
                }
            }
        }

        static void DestroyTree(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (active) Disable(c);
                if (c is Behaviour b && b.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (var child in go.transform.children.ToArray())
                DestroyTree(child.gameObject, active && child.gameObject.activeSelf);
        }

        /// <summary>
        /// Copies a whole hierarchy with its components; references into the original hierarchy point
        /// at their copies. The copy stands at the root, named "name(Clone)".
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (copy.activeSelf) Activate(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.m_Active = source.m_Active;
            map[source] = go;
            map[source.transform] = go.transform;
            // Only the local values are copied, so the clone of an object that had a parent takes
            // its local position as its world position at the root, while Unity's Instantiate
            // keeps the original's world position and rotation.
            go.transform.CopyFrom(source.transform);
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.m_GameObject = go;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.Attach(go.transform);
            return go;
        }

        /// <summary>Copies what the engine serializes: public fields and [SerializeField] ones.</summary>
        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(flags))
                {
                    // Any public or [SerializeField] field is copied here whatever its type, while
                    // Unity skips fields of types it cannot serialize, such as a Dictionary.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array array)
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++) result.SetValue(Remap(result.GetValue(i), map), i);
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) result.Add(Remap(item, map));
                return result;
            }
            // Other values are handed over as they are, so a plain class instance or a List<int>
            // is shared by original and clone, and arrays are copied one level deep, whereas
            // Unity's serialization gives the clone its own copies.
            return value;
        }
    }
}
