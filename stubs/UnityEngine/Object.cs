// Stand-in for Unity's engine: objects, components, behaviours and transforms,
// written from Unity's documented behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only GameObjects can be cloned here: any other Object fails the cast, whereas Unity also
        /// accepts a component, clones its whole object and returns the matching component on the
        /// clone.
        /// </summary>
        public static Object Instantiate(Object original) =>
            Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation);

        // The clone lands at the scene's root with its components and children; its behaviours start next frame.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = ((GameObject)original).Clone(null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        // Takes effect at the end of the frame, with the object's children.
        public static void Destroy(Object obj) => ((GameObject)obj).destroyed = true;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Player.objects.Add(this);
        }

        public GUITexture guiTexture => Get<GUITexture>();
        public GUIText guiText => Get<GUIText>();
        public AudioSource audio => Get<AudioSource>();
        public Collider collider => Get<Collider>();

        internal T Get<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public Component AddComponent(string className) => Add((Component)Activator.CreateInstance(
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null)));

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public void SendMessage(string methodName, object value) => Send(methodName, value, true);
        public void SendMessage(string methodName, SendMessageOptions options) =>
            Send(methodName, null, options == SendMessageOptions.RequireReceiver);

        internal void Send(string methodName, object value, bool requireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                received |= b.Call(methodName, value);
            if (!received && requireReceiver) Console.WriteLine($"error: SendMessage {methodName} has no receiver!");
        }

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name) { tag = tag };
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            foreach (Component c in components)
            {
                Component copy = c.Clone();
                if (copy is MonoBehaviour b) b.started = false;
                clone.Add(copy);
            }
            foreach (Transform child in transform.children) child.gameObject.Clone(clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        /// <summary>
        /// MemberwiseClone is shallow: reference fields such as lists stay shared with the
        /// original, and references to the original's own children or components are not
        /// redirected. Unity's Instantiate copies serialized fields and remaps such references to
        /// the clone.
        /// </summary>
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);

        // Calls the method of that name, of any visibility; one that returns an IEnumerator runs as a coroutine.
        internal bool Call(string methodName, object value)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                                               null, args.Select(a => a.GetType()).ToArray(), null);
            if (m == null) return false;
            if (m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine) StartCoroutine(routine);
            return true;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        // A new parent keeps the world pose.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                localScale = value == null ? s : Vector3.Scale(s, Inverse(value.lossyScale));
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.ToWorld(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.ToLocal(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 forward => rotation * Vector3.forward;

        internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        // Moves along the object's own axes.
        public void Translate(Vector3 translation) => position = position + rotation * translation;

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.Look(worldPosition - position);

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        Vector3 ToWorld(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? q : parentTransform.ToWorld(q);
        }

        Vector3 ToLocal(Vector3 world)
        {
            Vector3 q = parentTransform == null ? world : parentTransform.ToLocal(world);
            return Vector3.Scale(Quaternion.Inverse(localRotation) * (q - localPosition), Inverse(localScale));
        }

        static Vector3 Inverse(Vector3 s) => new Vector3(1 / s.x, 1 / s.y, 1 / s.z);
    }
}
