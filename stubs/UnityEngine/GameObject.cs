// Stand-in for Unity's UnityEngine: GameObject, Component, Transform and Behaviour.
// The game runs on it here; it plays and renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        // Set on a root object by DontDestroyOnLoad.
        internal bool keepOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            active = true;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Register(this);
        }

        public Transform transform { get; private set; }

        public bool active { get; set; }

        public T AddComponent<T>() where T : Component
        {
            Component component = (Component)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if ((object)behaviour != null)
            {
                // Sends Awake at once but never OnEnable, unlike Unity, which calls OnEnable right
                // after Awake for an enabled behaviour.
                Engine.AddBehaviour(behaviour);
            }
            return (T)component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Also returns inactive objects, unlike Unity, whose GameObject.Find returns only active
        /// ones.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject gameObject in Engine.Objects)
                {
                    if (gameObject.name == name)
                    {
                        return gameObject;
                    }
                }
                return null;
            }
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject gameObject in Engine.Objects)
            {
                if ((object)gameObject.transform.parent == null && gameObject.name == parts[0])
                {
                    Transform found = FindPath(gameObject.transform, parts, 1);
                    if ((object)found != null)
                    {
                        return found.gameObject;
                    }
                }
            }
            return null;
        }

        static Transform FindPath(Transform from, string[] parts, int index)
        {
            if (index == parts.Length)
            {
                return from;
            }
            foreach (Transform child in from.children)
            {
                if (child.gameObject.name == parts[index])
                {
                    Transform found = FindPath(child, parts, index + 1);
                    if ((object)found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return (object)gameObject == null ? null : gameObject.transform; }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        internal override Object NameHolder
        {
            get { return (object)gameObject == null ? this : gameObject; }
        }

        public T GetComponent<T>()
        {
            return (object)gameObject == null ? default(T) : gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        internal Transform()
        {
            rotation = Quaternion.identity;
        }

        /// <summary>
        /// The position is stored as set, with no parent applied; unlike in Unity, moving or
        /// reparenting a parent never changes a child's position.
        /// </summary>
        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if ((object)parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if ((object)value != null)
                {
                    value.children.Add(this);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }
}
