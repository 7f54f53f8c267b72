// Stands in for the Unity engine (not a rebuilt Unity): objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Objects, components and transforms are kept as plain lists. Every GameObject joins
    /// Engine.Objects when constructed, its Transform is its first component, and Instantiate
    /// copies a tree with component fields copied member by member.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        // Copies the object, its children and its components' fields into the scene as "name(Clone)".
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { layer = original.layer };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            foreach (Component component in original.components.Where(c => c is not Transform))
                copy.components.Add(component.CopyTo(copy));
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Engine.Objects.Add(this);
        }

        /// <summary>
        /// A name containing "/" is compared whole in this stub, unlike Unity, which reads it as a
        /// path.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.Find(o => o.name == name);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// AddComponent sends no Awake in this stub, unlike Unity, which runs Awake at once.
        /// Behaviours first hear Start on the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        Component Add(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType)) Add(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);

        public static void print(object message) => Engine.Output.WriteLine(message);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Vector3 localEulerAngles;

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = world;
            }
        }

        Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        // The parent's position plus localPosition times the parent's scale; rotation is left out.
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(localPosition, parentTransform.lossyScale);
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 offset = value - parentTransform.position, scale = parentTransform.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Transform Find(string name) => children.Find(c => c.name == name);

        public Transform FindChild(string name) => Find(name);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
