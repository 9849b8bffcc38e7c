// A stand-in for the Unity engine: the object model (objects, components, behaviours, transforms)
// with only the members that src/ calls, written from those callers.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        // True once destroyed; such an object compares equal to null, as in the engine.
        internal virtual bool Gone => false;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Gone;

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && Gone;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static implicit operator bool(Object o) => !IsNull(o);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be cloned here, so passing a component throws
            // InvalidCastException. Unity clones the component's object and returns the copied
            // component.
            GameObject copy = Engine.Clone((GameObject)(Object)original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Engine.DestroyLater(obj, t);

        internal Object CopyFields() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal bool destroyed;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Join(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        internal override bool Gone => destroyed;

        internal bool ActiveInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.ActiveInHierarchy);

        /// <summary>
        /// Only the flag changes here. Unity also sends OnEnable or OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour script)
            {
                Engine.Serialize(script);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject obj, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !obj.active)
            {
                return;
            }
            found.AddRange(obj.components.OfType<T>());
            foreach (Transform child in obj.transform.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public static GameObject Find(string name) => Engine.Active.FirstOrDefault(o => o.name == name);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Active.FirstOrDefault(o => o.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool Gone => gameObject.Gone;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public static void print(object message) => System.Console.WriteLine(message);
    }

    /// <summary>
    /// position is the world position. A child keeps an offset from its parent, scaled by the
    /// parent's world scale, so a child point flips with its parent's facing.
    /// </summary>
    public class Transform : Component
    {
        Vector3 local;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        internal Vector3 WorldScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.WorldScale, localScale);

        public Vector3 position
        {
            // Rotation is ignored, so a child's point does not turn with its parent as it does in
            // Unity.
            get => parentTransform == null ? local : parentTransform.position + Vector3.Scale(parentTransform.WorldScale, local);
            set
            {
                if (parentTransform == null)
                {
                    local = value;
                    return;
                }
                Vector3 scale = parentTransform.WorldScale;
                Vector3 offset = value - parentTransform.position;
                local = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
            }
        }

        static float Divide(float value, float by) => by == 0 ? value : value / by;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;

        public void SetParent(Transform p) => parent = p;

        public Transform GetChild(int index) => children[index];

        public void Translate(Vector3 translation) => position = position + translation;

        internal void CopyPlacement(Transform from)
        {
            local = from.local;
            localScale = from.localScale;
            rotation = from.rotation;
        }
    }
}
