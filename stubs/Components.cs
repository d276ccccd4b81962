// Stand-in of the Unity engine (not the engine itself): the built-in components and assets that the
// scripts use, keeping their state only (no rendering, physics or sound). See README.md.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const float PixelsPerUnit = 108f;

        public static Camera main => FindFirstObjectByType<Camera>();

        /// <summary>
        /// Orthographic: the middle of the 1920 x 1080 screen is the camera's position, and 108
        /// pixels make one world unit.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
            => new Vector3(transform.position.x + (position.x - 960f) / PixelsPerUnit,
                transform.position.y + (position.y - 540f) / PixelsPerUnit, position.z);
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract Bounds bounds { get; }

        public Vector2 ClosestPoint(Vector2 position)
        {
            Bounds b = bounds;
            return new Vector2(System.Math.Clamp(position.x, b.min.x, b.max.x), System.Math.Clamp(position.y, b.min.y, b.max.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        /// <summary>The bool parameters as last set, so a host can read them back.</summary>
        public readonly SortedDictionary<string, bool> bools = new SortedDictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>How many one-shots were played, as there is no sound to hear.</summary>
        public int oneShotsPlayed;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip oneShot) => oneShotsPlayed++;
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class ScriptableObject : Object
    {
    }
}
