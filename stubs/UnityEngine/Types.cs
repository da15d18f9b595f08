// Stand-in for the Unity engine: value types, components, screen, sound and randomness.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3 (float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Vector2Int
    {
        public int x, y;

        public Vector2Int (int x, int y) {
            this.x = x;
            this.y = y;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect (float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public record struct Color (float r, float g, float b, float a)
    {
        public static Color white => new Color (1, 1, 1, 1);
        public static Color black => new Color (0, 0, 0, 1);
    }

    /// <summary>
    /// It has no shape here, unlike Unity's colliders; Click reads only its enabled flag and the
    /// object's square.
    /// </summary>
    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect (0, 0, 1, 1);
    }

    /// <summary>
    /// The window size; the player sets it from its arguments.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// Plain fields with fixed defaults that code may overwrite, unlike Unity, where
        /// Screen.width and height are read-only and report the real window.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Prints the clip's name: the stand-in for the speakers.
        /// </summary>
        public void Play () {
            System.Console.WriteLine ("sound: " + clip.name);
        }
    }

    public static class Random
    {
        /// <summary>
        /// The upper bound is excluded.
        /// </summary>
        public static int Range (int min, int max) {
            return System.Random.Shared.Next (min, max);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
