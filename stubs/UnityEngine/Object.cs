// A plain stand-in for the Unity engine, which is not rebuilt here: objects, components and the
// transform tree, with only the members that the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        internal virtual bool destroyed => false;

        /// <summary>
        /// A destroyed object equals null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aLive = !ReferenceEquals(a, null) && !a.destroyed;
            bool bLive = !ReferenceEquals(b, null) && !b.destroyed;
            return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Applied at the end of the frame, children with it.
        /// </summary>
        public static void Destroy(GameObject obj) => Host.destroys.Add(obj);

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        /// <summary>
        /// The clone keeps the original's localPosition under the parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject clone = original.Clone(original.name + "(Clone)");
            clone.transform.Attach(parent);
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = original.Clone(original.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isDestroyed;
        internal bool kept;
        bool activeSelf = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal override bool destroyed => isDestroyed;

        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string value) => tag == value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and Start wait for the next Host.Frame here, while Unity calls Awake inside
            // AddComponent on an active object.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object has gives an empty array here, while Unity throws for a tag
            // that is not defined in its tag settings.
            return Host.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
        }

        /// <summary>
        /// Copies the tag, layer, active state, each component with its field values, and the
        /// children.
        /// </summary>
        internal GameObject Clone(string cloneName)
        {
            GameObject copy = new GameObject(cloneName) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.components.Clear();
            copy.components.AddRange(components.Select(c => c.Copy(copy)));
            copy.transform = copy.GetComponent<Transform>();
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(child.gameObject.name).transform.Attach(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awake;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        internal override bool destroyed => gameObject.isDestroyed;

        public bool CompareTag(string value) => gameObject.CompareTag(value);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Copy(GameObject owner)
        {
            // A shallow copy: a field pointing at an object inside the original keeps pointing
            // there. Unity's Instantiate repoints references within the copied hierarchy to the
            // clones.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            // So a clone's Awake runs at the next frame, while Unity calls it during Instantiate.
            copy.awake = false;
            copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs at once to the first yield; it stops when its object is destroyed.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The world position is the parent's position plus localPosition; rotation is the object's own.
    /// </summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion rotation { get; set; }

        public Transform parent { get; private set; }

        public Vector3 position
        {
            // The parent's rotation is not applied, unlike Unity, where a turned parent also turns
            // its children's positions.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        internal override Component Copy(GameObject owner)
        {
            Transform copy = (Transform)base.Copy(owner);
            copy.children = new List<Transform>();
            copy.parent = null;
            return copy;
        }
    }
}
