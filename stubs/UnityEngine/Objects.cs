// Stand-in for the Unity engine (UnityEngine): game objects, components and transforms, plain and
// without a renderer. It is not Unity; it holds what the game's scripts and the start call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object: a name, and whether Destroy has removed it.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Removes the game object, with its children, t seconds from now (at the end of this frame
        /// for 0).
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroys.Add(((GameObject)obj, Time.time + t));
        }

        /// <summary>
        /// Copies an object with its children and components into the running scene: public fields
        /// are copied, and references into the copied hierarchy point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var root = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<object, object>();
            var pairs = new List<(Component from, Component to)>();
            foreach (var from in Engine.objects.Where(o => o.transform.IsChildOf(root.transform)).ToList())
            {
                var to = new GameObject(from == root ? from.name + "(Clone)" : from.name) { tag = from.tag, activeSelf = from.activeSelf };
                copies[from] = to;
                for (int i = 0; i < from.components.Count; i++)
                {
                    var component = i == 0 ? to.transform : to.AddComponent(from.components[i].GetType());
                    copies[from.components[i]] = component;
                    pairs.Add((from.components[i], component));
                }
            }
            foreach (var (from, to) in pairs)
            {
                foreach (var field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    var value = field.GetValue(from);
                    field.SetValue(to, value != null && copies.TryGetValue(value, out var copy) ? copy : value);
                }
            }
            return (T)copies[original];
        }
    }

    /// <summary>
    /// An object in the scene: a transform first, then the components added to it.
    /// </summary>
    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal bool asset;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls the named method, private ones too, on each component of the object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToList())
            {
                Engine.Call(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Calls the named method, private ones too, time seconds from now.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }
    }

    /// <summary>
    /// Place, scale and rotation, local to the parent. A child follows its parent's position and
    /// scale; rotation adds up but does not turn the child's position.
    /// </summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        static Vector3 Times(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public Vector3 lossyScale => parent == null ? localScale : Times(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Times(parent.lossyScale, localPosition);
            set
            {
                var scale = parent == null ? Vector3.one : parent.lossyScale;
                var offset = parent == null ? value : value - parent.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Vector3 eulerAngles
        {
            get => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        public bool IsChildOf(Transform other) => this == other || parent != null && parent.IsChildOf(other);
    }
}
