// Stand-in of the Unity engine (not the engine itself): objects, components and the hierarchy,
// with only the members that src/ and example/ call. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.destroyed;
            bool bGone = (object)b == null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be destroyed in this stub; Unity's Destroy also takes a component
        /// or an asset.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0f) => Host.Destroy(obj, t);

        public static GameObject Instantiate(GameObject original, Transform parent)
            => Host.Clone(original, parent, original.transform.position);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
            => Host.Clone(original, null, position);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
            => Host.Clone(original, parent, position);

        public static T FindFirstObjectByType<T>() where T : Object
            => Host.ActiveObjects().SelectMany(go => go.components).OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is only a field here: setting it false after the script has gone live neither calls
        /// OnDisable nor stops its Update, unlike Unity, where disabling a Behaviour calls
        /// OnDisable and stops its Update.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);

        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
            : this(name, components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), true)
        {
            transform.SetParent(null);
        }

        internal GameObject(string name, Type transformType, bool active)
        {
            this.name = name;
            activeSelf = active;
            transform = (Transform)Add(transformType);
        }

        public GameObject gameObject => this;
        public Transform transform { get; }
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            if (!value)
            {
                Host.Deactivate(this);
            }
            else if (activeInHierarchy)
            {
                Host.Activate(this);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf))
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            T added = (T)Add(typeof(T));
            if (activeInHierarchy)
            {
                Host.Activate(this);
            }
            return added;
        }

        /// <summary>
        /// Calls the method on each enabled script of this object, as the engine does for mouse
        /// events.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // An object with no script that has the method is skipped silently here, unlike
            // Unity's SendMessage, which by default logs an error when no receiver is found.
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().Where(s => s.live).ToList())
            {
                Host.Call(script, methodName);
            }
        }

        internal Component Add(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent)
        {
            Siblings.Remove(this);
            parentTransform = newParent;
            Siblings.Add(this);
        }

        public void SetAsLastSibling()
        {
            Siblings.Remove(this);
            Siblings.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        private List<Transform> Siblings => parentTransform == null ? Host.roots : parentTransform.children;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
