// Stand-in for the Unity engine: the scene's objects and components (UnityEngine.Object, GameObject,
// Component, Behaviour, MonoBehaviour, coroutines). Own code, written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.m_Name : m_Name; }
            set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other == null ? IsNull(this) : other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            return Scene.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Scene.pendingDestroy.Add(obj);
        }

        /// <summary>
        /// The body is empty in this stub, whereas in Unity this keeps target alive when a new
        /// scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        readonly Transform m_Transform;

        /// <summary>
        /// Any string can be assigned here, unlike Unity, which throws when a tag that is not
        /// defined in the project is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            // Every object is given a RectTransform as its transform in this stub, whereas Unity
            // gives a plain Transform to a GameObject created this way.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            components.Add(m_Transform);
            this.name = name;
            Scene.roots.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get { return m_Active && !destroyed && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            Scene.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            if (activeInHierarchy) Scene.Enable(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public Component GetComponent(Type type)
        {
            if (type == null) return null;
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>Calls the named method on every component that has it, with arg where it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                var m = Scene.FindMethod(c.GetType(), methodName, -1);
                if (m == null) continue;
                received = true;
                Scene.Invoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, so a call such as Find("Parent/Child") finds an object
            // literally named that way, unlike Unity, which reads the slash as a path through the
            // hierarchy.
            return Scene.ActiveObjects().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return Scene.ActiveObjects().FirstOrDefault(g => g.tag == tag);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null) { m_GameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        internal bool awoken;
        internal bool enableCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (!gameObject.activeInHierarchy) return;
                if (value) Scene.Enable(this); else Scene.Disable(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && enableCalled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Scene.FindMethod(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Scene.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scene.StartCoroutine(this, routine, null);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var co in Scene.coroutines)
                if (co.owner == this && co.name == methodName) co.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Scene.coroutines)
                if (co.owner == this) co.done = true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal double resumeAt;
        internal int resumeFrame;
    }
}
