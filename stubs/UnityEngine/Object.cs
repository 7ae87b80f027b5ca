// Stand-in for Unity (a host program, not rebuilt): the scene as a list of live GameObjects,
// their components and transforms. No renderer, no physics, no input.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original)
        {
            // Makes an empty object whose name ends in (Clone); Unity copies the components and
            // children.
            return new GameObject(original.name + "(Clone)");
        }

        public static void Destroy(Object obj)
        {
            // Removes the object immediately, and a component argument does nothing; Unity
            // destroys at the end of the frame.
            GameObject.scene.Remove(obj as GameObject);
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object FindObjectOfType(Type type)
        {
            // Includes inactive objects; Unity skips them.
            foreach (GameObject go in GameObject.scene)
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c))
                        return c;
            return null;
        }
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public Animation animation { get { return GetComponent<Animation>(); } }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.SetActiveRecursively(state);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not run here, unlike Unity's AddComponent.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)c;
            return null;
        }

        public static GameObject Find(string path)
        {
            string[] names = path.TrimStart('/').Split('/', 2);
            // A name without a slash matches only root objects, active or not; Unity searches the
            // whole hierarchy and only active objects.
            GameObject root = scene.Find(go => go.transform.parent == null && go.name == names[0]);
            if (root == null || names.Length == 1)
                return root;
            Transform found = root.transform.FindChild(names[1]);
            return found == null ? null : found.gameObject;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                    if (m.Name == methodName)
                    {
                        object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                        m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                        break;
                    }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Parent rotation and scale are ignored; Unity applies both.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : Quaternion.Euler(parent.rotation.eulerAngles + localRotation.eulerAngles); }
            set { localRotation = parent == null ? value : Quaternion.Euler(value.eulerAngles - parent.rotation.eulerAngles); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                // The local position is kept, so the world position moves; Unity keeps the world
                // position.
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string name)
        {
            Transform found = this;
            foreach (string n in name.Split('/'))
            {
                found = found.children.Find(child => child.name == n);
                if (found == null)
                    return null;
            }
            return found;
        }
    }
}
