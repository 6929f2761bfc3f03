// Plain stand-in of the Unity engine, so that src/ runs headless; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = ((GameObject)original).Clone(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        // The object goes at the end of the step, with its children.
        public static void Destroy(Object obj) { Engine.destroyQueue.Add((GameObject)obj); }
        /// <summary>
        /// Like Destroy above, this takes only GameObjects: passing a component throws
        /// InvalidCastException, where Unity would remove just that component.
        /// </summary>
        public static void DestroyObject(Object obj) { Destroy(obj); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Add(transform);
            Engine.objects.Add(this);
        }

        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            // In this stub Awake waits for the next Engine.Step, together with Start; Unity calls
            // Awake inside AddComponent itself.
            Engine.pending.Add(component);
            return component;
        }

        public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c));
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(g => g.tag == tag).ToArray();

        // As the engine does, a message that no script of the object takes is an error.
        public void SendMessage(string methodName, object value = null)
        {
            // This throws in this stub, while Unity logs the missing receiver as an error and goes
            // on.
            if (!Send(methodName, value))
                throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
        }

        internal bool Send(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && Engine.Method(c, methodName) != null)
                {
                    received = true;
                    Engine.Call(c, methodName, value);
                }
            return received;
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, layer = layer };
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            foreach (Component c in components)
                if (!(c is Transform))
                    clone.Add(c.Copy());
            foreach (Transform child in transform.children)
                child.gameObject.Clone(clone.transform);
            return clone;
        }

        // Takes the object and its children out of the scene: destroyed, or kept as a prefab.
        internal void Leave(bool destroy)
        {
            Engine.objects.Remove(this);
            destroyed = destroy;
            foreach (Transform child in transform.children)
                child.gameObject.Leave(destroy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public GUITexture guiTexture => gameObject.GetComponent<GUITexture>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        /// <summary>
        /// This is a shallow copy: fields that point at other objects of the prefab keep pointing
        /// at the originals, whereas Unity's Instantiate redirects references inside the copied
        /// hierarchy to the copies.
        /// </summary>
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        /// <summary>
        /// This is read-only here; Unity's Transform.eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Transform root => parentTransform == null ? this : parentTransform.root;

        // A new parent keeps the world position and rotation.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray())
                child.parent = null;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string methodName, object value = null)
        {
            StartCoroutine((IEnumerator)Engine.Call(this, methodName, value));
        }

        public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }

        public void Invoke(string methodName, float time) { StartCoroutine(Later(methodName, time)); }

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName, null);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
