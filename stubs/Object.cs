// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component and
// Transform), written for this project from what its scripts call; Unity itself can't run here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Marks a private field that Instantiate copies, as the inspector would.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object equals null, as in Unity.
        static Object Alive(Object o) => o is null || o.destroyed ? null : o;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && Alive(this) is null;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && go.GetComponent<T>() is T found) return found;
            }
            return null;
        }

        /// <summary>
        /// Copies the original's object with its children and components, points references that
        /// lead inside the copy at the copies, then wakes the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(source, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, copies);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Activate(copy);
            return (T)copies[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var added = (Component)Activator.CreateInstance(c.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                copies[c] = added;
            }
            foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform, copies);
            return copy;
        }

        // Public and [SerializeField] fields are copied, as Unity serializes them.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) f.SetValue(to, Remap(f.GetValue(from), copies));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o) return copies.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                var copied = (Array)array.Clone();
                for (int i = 0; i < copied.Length; i++) copied.SetValue(Remap(array.GetValue(i), copies), i);
                return copied;
            }
            // Values that are neither Unity objects nor arrays, including lists and serializable
            // classes, are passed on as the same reference here, so the original and the copy
            // share them; Unity's Instantiate gives the copy its own.
            return value;
        }
    }

    public class GameObject : Object
    {
        internal bool prefab;
        internal readonly List<Component> components = new List<Component>();

        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive && !activeInHierarchy) Engine.Deactivate(this, false);
            else if (!wasActive && activeInHierarchy) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var added = new T { gameObject = this };
            components.Add(added);
            if (added is Behaviour b) Engine.Wake(b);
            return added;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return null;
        }

        /// <summary>Calls the method on every script of this object, as a button or animation event does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // When no script on the object has the method, nothing happens and no error is raised
            // here, whereas Unity's SendMessage by default logs an error for a missing receiver.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour m) Engine.Call(m, methodName, value);
            }
        }

        /// <summary>Finds an active object of the scene by name.</summary>
        public static GameObject Find(string name)
        {
            // The whole name is compared here, whereas Unity's GameObject.Find also treats a name
            // containing '/' as a path through the hierarchy.
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public int childCount => children.Count;

        /// <summary>Throws when the index is out of range, as Unity does.</summary>
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            // The parent's scale is left out of world positions in this stub; in Unity, the local
            // position is multiplied by the parent's scale as well.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value, Vector3.up);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public void Translate(Vector3 translation) => position += TransformDirection(translation);
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction.sqrMagnitude > 0) forward = direction;
        }
    }
}
