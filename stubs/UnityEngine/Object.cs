// Stand-in for the Unity engine (UnityEngine): objects, components, scripts and the transform
// hierarchy, with only the members that src/ and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // Set at the end of the frame in which Destroy was called; from then on the object
        // equals null, as in the engine.
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>The components of the type on active objects, in the order the objects were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Unity promises no order for these results, so code that passes here may rely on an
            // order the engine does not keep.
            return Engine.Objects.Where(go => go.activeInHierarchy && !go.destroyed).SelectMany(go => go.GetComponents<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        private bool active = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Objects.Add(this);
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // Calls no Awake or OnEnable here, unlike Unity, which runs them for an added
            // MonoBehaviour on an active object before AddComponent returns.
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public void SetActive(bool value)
        {
            // Only flips the flag, while Unity also calls OnEnable or OnDisable on the object's
            // behaviours at once.
            active = value;
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, unlike Unity, which also accepts a path through the
            // hierarchy with '/' separators.
            return Engine.Objects.Find(go => go.name == name && go.activeInHierarchy && !go.destroyed);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public new string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string value)
        {
            return gameObject.CompareTag(value);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Position, scale and rotation about each axis; a child's world position is its parent's
    /// position plus the parent's world scale times the local position (rotation is not applied).
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Vector3 angles;

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount => children.Count;
        public Transform root => parent == null ? this : parent.root;

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set { localPosition = parent == null ? value : Vector3.Unscale(value - parent.position, parent.lossyScale); }
        }

        /// <summary>Each angle reads back in 0..360.</summary>
        public Vector3 eulerAngles
        {
            get { return new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z)); }
            set { angles = value; }
        }

        private static float Wrap(float angle)
        {
            float wrapped = angle % 360f;
            if (wrapped < 0f)
            {
                wrapped += 360f;
            }
            return wrapped >= 360f ? 0f : wrapped;
        }

        public void Rotate(Vector3 eulers)
        {
            angles += eulers;
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }

        /// <summary>
        /// Keeps the local position, so the world position shifts under the new parent, unlike
        /// Unity's one-argument SetParent, which keeps the world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
