// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour,
// Transform, RectTransform): plain objects that the stand-in loop in Engine.cs drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        private readonly int instanceId = ++lastId;
        private string objectName;

        internal bool destroyed;

        public string name
        {
            get { var c = this as Component; return c != null ? c.gameObject.name : objectName; }
            set { var c = this as Component; if (c != null) c.gameObject.name = value; else objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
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

        public override bool Equals(object other)
        {
            return other == null ? destroyed : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here, and a Component fails the cast, unlike Unity,
            // which clones the component's GameObject and returns the copy's component.
            return Engine.Clone((GameObject)original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone((GameObject)original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.ScheduleDestroy(obj, t);
        }

        public override string ToString()
        {
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        internal bool entered;
        private bool active = true;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// A Transform subclass among the types, such as RectTransform, becomes the transform.
        /// </summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            var transformType = types.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            AddComponent(transformType);
            foreach (var type in types.Where(t => t != transformType))
            {
                AddComponent(type);
            }
            Engine.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // SetActive only sets the flag here, unlike Unity, which sends OnEnable or OnDisable
            // to the scripts whose active state changes.
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // Awake waits for the next frame here, unlike Unity, which calls it inside
            // AddComponent on an active object.
            var component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        /// <summary>
        /// This object and its active descendants, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Engine.Hierarchy(this).Where(g => g == this || g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static GameObject Find(string name)
        {
            // The name is matched whole, unlike Unity, which reads a name with slashes as a path
            // through the hierarchy.
            return Engine.Active().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return Engine.Active().Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return gameObject.transform; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Calls the named method after time seconds and then every repeatRate seconds of game
        /// time, until this behaviour is destroyed.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // The world position and rotation stay as they were, as with the engine's default.
                var p = position;
                var r = rotation;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // Parent scale plays no part in the world position here, unlike Unity, which scales
            // the local position by the parent's scale.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// A direct child by name, active or not.
        /// </summary>
        public Transform Find(string name)
        {
            // A name with slashes is not read as a path here, unlike Unity's Transform.Find.
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.magnitude > 0)
            {
                rotation = Quaternion.LookRotation(direction);
            }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localRotation = localRotation * Quaternion.Euler(eulerAngles);
        }

        internal void Detach()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
        }

        internal void Attach(Transform child)
        {
            child.parentTransform = this;
            children.Add(child);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    /// <summary>
    /// Anchors sit at the parent's centre, so anchoredPosition is the local position's x and y.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }
}
