// Stand-in for the Unity engine: objects, components and the scene hierarchy.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A destroyed object tests false, as the scripts' "if (obj)" checks expect.
        /// </summary>
        public static implicit operator bool (Object obj) {
            return obj is not null && !obj.destroyed;
        }

        /// <summary>
        /// Removes a game object and its children from the scene.
        /// </summary>
        public static void Destroy (Object obj) {
            // Destruction takes effect at once in this stub, while Unity defers it to the end of
            // the frame; a destroyed component also stays in its object's list.
            obj.destroyed = true;
            if (obj is GameObject gameObject) {
                Engine.objects.Remove (gameObject);
                foreach (Component component in gameObject.components) {
                    component.destroyed = true;
                }
                foreach (Transform child in gameObject.transform.children) {
                    Destroy (child.gameObject);
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component> ();
        private bool active = true;
        public Transform transform { get; }

        public GameObject (string name) {
            this.name = name;
            // The transform is not added to components, so GetComponent<Transform>() gives null in
            // this stub, unlike Unity.
            transform = new Transform { gameObject = this };
            Engine.objects.Add (this);
        }

        public bool activeSelf => active;

        /// <summary>
        /// An object under a hidden parent counts as hidden.
        /// </summary>
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive (bool value) {
            // No OnEnable or OnDisable is sent in this stub, unlike Unity.
            active = value;
        }

        public T AddComponent<T> () where T : Component, new() {
            // Awake and OnEnable are not called in this stub, unlike Unity, which calls them at
            // once.
            T component = new T { gameObject = this };
            components.Add (component);
            return component;
        }

        public T GetComponent<T> () where T : Component {
            return components.OfType<T> ().FirstOrDefault ();
        }

        /// <summary>
        /// Looks at this object, then its children in order, on shown objects only.
        /// </summary>
        public T GetComponentInChildren<T> () where T : Component {
            if (!activeInHierarchy) {
                return null;
            }
            T found = GetComponent<T> ();
            foreach (Transform child in transform.children) {
                found ??= child.gameObject.GetComponentInChildren<T> ();
            }
            return found;
        }

        public static GameObject Find (string name) {
            return Engine.objects.FirstOrDefault (obj => obj.name == name && obj.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T> () where T : Component {
            return gameObject.GetComponent<T> ();
        }

        public T GetComponentInChildren<T> () where T : Component {
            return gameObject.GetComponentInChildren<T> ();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    /// <summary>
    /// position is the world position; a child keeps its place relative to its parent.
    /// </summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform> ();
        private Transform parentTransform;
        private Vector3 localPosition;

        public Transform parent {
            get { return parentTransform; }
            set {
                Vector3 world = position;
                parentTransform?.children.Remove (this);
                parentTransform = value;
                parentTransform?.children.Add (this);
                position = world;
            }
        }

        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform GetChild (int index) {
            return children[index];
        }
    }
}
