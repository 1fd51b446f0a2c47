// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour and the coroutine yields), with only the members the game's scripts call.
// Not the engine: no rendering, and a parent carries only its position to its children.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A GameObject is copied with its children and its components' field values; references
        /// into the copied hierarchy are pointed at the copies, as the engine does.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            T copy = (T)original.Copy(map);
            foreach (Object o in map.Values)
            {
                if (!(o is Component c))
                    continue;
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.GetValue(c) is Object r && map.TryGetValue(r, out Object m))
                        f.SetValue(c, m);
                }
            }
            return copy;
        }

        internal virtual Object Copy(Dictionary<Object, Object> map)
        {
            return (Object)MemberwiseClone();
        }

        /// <summary>
        /// The object goes at once, in mid-frame; Unity destroys it after the current Update loop,
        /// so code later in that frame still finds it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    Destroy(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                Engine.objects.Remove(go);
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
            Engine.StopCoroutinesOfInactive();
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject go in Engine.objects)
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject()
        {
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject(string name) : this()
        {
            this.name = name;
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value)
                Engine.StopCoroutinesOfInactive();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Nothing runs on add in this stub, unlike Unity, which calls Awake and OnEnable at
            // once; the first frame's Call sends Start.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
        }

        internal override Object Copy(Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name; Unity's Instantiate appends "(Clone)".
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.eulerAngles = transform.eulerAngles;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                Component component = (Component)c.Copy(map);
                component.gameObject = copy;
                copy.components.Add(component);
            }
            foreach (Transform child in transform.children)
            {
                Transform childCopy = ((GameObject)child.gameObject.Copy(map)).transform;
                childCopy.parent = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal override Object Copy(Dictionary<Object, Object> map)
        {
            Object copy = base.Copy(map);
            map[this] = copy;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; internal set; }
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 eulerAngles { get; set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { euler = eulerAngles }; }
            set { eulerAngles = value.euler; }
        }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        /// <summary>
        /// Moves along the object's own axes, turned by its rotation about z.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            // Only the z angle turns the move; Unity uses the full rotation, which matches only
            // while the x and y angles are zero.
            double angle = eulerAngles.z * System.Math.PI / 180;
            float cos = (float)System.Math.Cos(angle), sin = (float)System.Math.Sin(angle);
            position += new Vector3(translation.x * cos - translation.y * sin, translation.x * sin + translation.y * cos, translation.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Vector3 e = eulerAngles;
            eulerAngles = new Vector3(Wrap(e.x + xAngle), Wrap(e.y + yAngle), Wrap(e.z + zAngle));
        }

        static float Wrap(float degrees)
        {
            return (degrees % 360 + 360) % 360;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Runs to the first yield at once; the frame loop resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.now + time));
        }

        internal override Object Copy(Dictionary<Object, Object> map)
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy(map);
            copy.started = false;
            return copy;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
