// Stand-in for the Unity engine: the scene's objects, frames, mouse clicks and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject> ();

        /// <summary>
        /// One frame: pending Starts, then the input, then Update on shown, enabled components.
        /// </summary>
        public static void Frame (Action input) {
            Start ();
            input?.Invoke ();
            foreach (MonoBehaviour behaviour in Shown ()) {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
                    Send (behaviour, "Update");
                }
            }
        }

        /// <summary>
        /// Starts each component of a shown object once; one first shown meanwhile waits for the next frame.
        /// </summary>
        public static void Start () {
            foreach (MonoBehaviour behaviour in Shown ()) {
                if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
                    behaviour.started = true;
                    Send (behaviour, "Start");
                }
            }
        }

        /// <summary>
        /// Sends OnMouseDown to the front-most (smallest z) shown object whose enabled collider covers the square.
        /// </summary>
        public static void Click (int x, int y) {
            GameObject hit = objects
                .Where (obj => obj.activeInHierarchy && obj.GetComponent<Collider2D> () is Collider2D collider && collider.enabled)
                .Where (obj => Math.Abs (obj.transform.position.x - x) < 0.5f && Math.Abs (obj.transform.position.y - y) < 0.5f)
                .OrderBy (obj => obj.transform.position.z)
                .FirstOrDefault ();
            if (hit) {
                foreach (MonoBehaviour behaviour in hit.components.OfType<MonoBehaviour> ().ToList ()) {
                    Send (behaviour, "OnMouseDown");
                }
            }
        }

        /// <summary>
        /// Throws the whole scene away.
        /// </summary>
        public static void Clear () {
            foreach (GameObject obj in objects.ToList ()) {
                Object.Destroy (obj);
            }
        }

        private static List<MonoBehaviour> Shown () {
            return objects.Where (obj => obj.activeInHierarchy).SelectMany (obj => obj.components.OfType<MonoBehaviour> ()).ToList ();
        }

        private static void Send (MonoBehaviour behaviour, string message) {
            MethodInfo method = behaviour.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The host's scene layouts, by build index.
        /// </summary>
        public static Action[] scenes;

        /// <summary>
        /// Throws the scene away, lays it out again and starts it.
        /// </summary>
        public static void LoadScene (int sceneBuildIndex) {
            Engine.Clear ();
            scenes[sceneBuildIndex] ();
            Engine.Start ();
        }
    }
}
