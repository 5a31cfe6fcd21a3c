// Stand-in for the Unity engine (not Unity itself): the object, component and transform members
// that src/ calls, kept plain. Host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool IsDestroyed { get { return destroyed; } }

        // Unity's rule: a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDestroyed, bNull = b is null || b.IsDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other is null && IsDestroyed; }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static GameObject Instantiate(GameObject original) { return Host.Clone(original); }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { Host.destroyQueue.Add((GameObject)obj); }

        // Scene loads are not simulated, so every object already outlives them.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform.gameObject = this;
            Host.roots.Add(this);
        }

        public void SetActive(bool value)
        {
            // Only Awake is sent here; Unity also sends OnEnable and OnDisable when activity
            // changes.
            activeSelf = value;
            Host.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Host.Wake(this);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        // Searches this object, then its active children depth first.
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null)
                    return found;
                if (child.gameObject.activeSelf)
                    found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that nothing uses gives an empty array here; Unity throws for a tag that is
            // not defined in its tag list.
            return Host.All().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        // The old shortcut for GetComponent<Rigidbody>().
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        internal override bool IsDestroyed { get { return gameObject is null || gameObject.destroyed; } }
    }

    // Kept plain: a world position is the sum of the local positions, without rotation or scale.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            Host.Attach(this, newParent);
            if (worldPositionStays) position = world;
            Host.Wake(gameObject);
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// There is no enabled flag, so every behaviour on an active object gets its messages,
        /// unlike Unity, where a disabled one gets no Update or Start.
        /// </summary>
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Host.StartCoroutine(this, routine); }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class RectTransform : Component { public Vector2 sizeDelta; }

    public class Rigidbody : Component { public Vector3 velocity; }

    // A unit box at the object's position.
    public class Collider : Component { }

    public class Animator : Component
    {
        internal readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();
        public void SetInteger(string name, int value) { values[name] = value; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
}
