// Stand-in for the Unity engine (not Unity itself): the host side that Unity's player runs. It sends
// the messages of each frame, runs coroutines, copies objects for Instantiate, takes typed input,
// prints the screen and resets the scene for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

[assembly: InternalsVisibleTo("tests")]

namespace UnityEngine
{
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double wakeAt;
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static bool quit;
        static double time;

        // True once Application.Quit was called; the frame loop then ends.
        public static bool Quitting { get { return quit; } }

        public static void Press(string button)
        {
            if (Input.held.Add(button)) Input.down.Add(button);
        }

        public static void Release(string button)
        {
            if (Input.held.Remove(button)) Input.up.Add(button);
        }

        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

        public static void Frames(int count = 1)
        {
            for (int i = 0; i < count && !quit; i++)
                Frame();
        }

        static void Frame()
        {
            time += Time.deltaTime;
            Send("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy)
                    routines.Remove(routine);
                else if (time >= routine.wakeAt - 1e-6)
                    Step(routine);
            }
            Send("LateUpdate");
            List<Collider> colliders = All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Vector3 d = colliders[i].transform.position - colliders[j].transform.position;
                    if (Math.Abs(d.x) < 1 && Math.Abs(d.y) < 1 && Math.Abs(d.z) < 1)
                    {
                        // Triggers are tested here after LateUpdate by a unit-box overlap of
                        // positions, with no Rigidbody or trigger flag needed. Unity sends
                        // OnTriggerStay from the physics step before Update, and only for trigger
                        // colliders where a rigidbody is involved.
                        Send(colliders[i].gameObject, "OnTriggerStay", colliders[j]);
                        Send(colliders[j].gameObject, "OnTriggerStay", colliders[i]);
                    }
                }
            }
            foreach (GameObject gone in destroyQueue.ToArray())
                Remove(gone);
            destroyQueue.Clear();
            Input.down.Clear();
            Input.up.Clear();
        }

        // Start runs before a behaviour's first Update or LateUpdate.
        static void Send(string message)
        {
            List<MonoBehaviour> behaviours = Behaviours(All());
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started))
                Call(b, message);
        }

        static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour b in Behaviours(new[] { target }))
                Call(b, message, argument);
        }

        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects)
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Call(MonoBehaviour b, string message, params object[] arguments)
        {
            MethodInfo method = b.GetType().GetMethod(message, Members);
            if (method == null || b == null || !b.gameObject.activeInHierarchy)
                return;
            try
            {
                method.Invoke(b, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (!routine.steps.MoveNext())
                routines.Remove(routine);
            else
                routine.wakeAt = time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        // Every object of the scene, each parent before its children.
        internal static IEnumerable<GameObject> All()
        {
            return roots.ToArray().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));
        }

        // Awake runs once, when the object is first active in the hierarchy.
        internal static void Wake(GameObject root)
        {
            foreach (MonoBehaviour b in Behaviours(Tree(root)).Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        internal static void Attach(Transform child, Transform parent)
        {
            if (child.parent == null) roots.Remove(child.gameObject); else child.parent.children.Remove(child);
            child.parent = parent;
            if (parent == null) roots.Add(child.gameObject); else parent.children.Add(child);
        }

        static void Remove(GameObject gone)
        {
            Attach(gone.transform, null);
            roots.Remove(gone);
            foreach (GameObject g in Tree(gone))
                g.destroyed = true;
        }

        // Copies the tree: a field that points into it points to the copy, a [Serializable] plain
        // class is copied by value, any other reference is kept.
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>();
            GameObject copy = CloneTree(original, copies);
            foreach (KeyValuePair<object, object> pair in copies.Where(p => p.Key is Component).ToList())
                CopyFields(pair.Key, pair.Value, copies);
            copy.name = original.name + "(Clone)";
            Wake(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            if (!original.activeSelf) copy.SetActive(false);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                Component c = (Component)Activator.CreateInstance(component.GetType(), true);
                c.gameObject = copy;
                copy.components.Add(c);
                copies[component] = c;
            }
            foreach (Transform child in original.transform.children)
                Attach(CloneTree(child.gameObject, copies).transform, copy.transform);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> copies)
        {
            for (Type type = from.GetType(); type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    // Public fields marked NonSerialized and public readonly fields are copied
                    // here too; Unity's serializer skips both.
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        field.SetValue(to, CopyValue(field.GetValue(from), copies));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> copies)
        {
            if (value is Object && copies.TryGetValue(value, out object copy))
                return copy;
            Type type = value?.GetType();
            // Core-library types such as List<T> are kept by reference here, whereas Unity's
            // serializer gives the clone its own copy of a serialized list.
            if (value == null || value is Object || !type.IsClass || type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false))
                return value;
            copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, copies);
            return copy;
        }

        // Every active object, indented under its parent, with its position and what it shows.
        public static string Print()
        {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject root in roots)
                Print(root, 0, screen);
            return screen.ToString();
        }

        static void Print(GameObject g, int depth, StringBuilder screen)
        {
            if (!g.activeSelf)
                return;
            screen.Append(' ', depth * 2).Append(g.name).Append(' ').Append(g.transform.position);
            if (g.transform.localScale.x != 1 || g.transform.localScale.y != 1 || g.transform.localScale.z != 1)
                screen.Append(" scale ").Append(g.transform.localScale);
            foreach (Component c in g.components)
            {
                if (c is Text text) screen.Append(" \"").Append(text.text).Append('"');
                if (c is Image image && image.sprite != null) screen.Append(" sprite ").Append(image.sprite.name);
                if (c is Image tinted && (tinted.color.r != 1 || tinted.color.g != 1 || tinted.color.b != 1)) screen.Append(' ').Append(tinted.color);
                if (c is Animator animator) screen.Append(string.Concat(animator.values.Select(v => " " + v.Key + "=" + v.Value)));
            }
            screen.AppendLine();
            foreach (Transform child in g.transform.children)
                Print(child.gameObject, depth + 1, screen);
        }

        // Unloads the scene and clears input and time.
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
                Remove(root);
            destroyQueue.Clear();
            routines.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.axes.Clear();
            time = 0;
            quit = false;
        }
    }
}
