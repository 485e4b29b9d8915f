// Stand-in for UnityEngine's built-in components and attributes that this project calls:
// 2D physics bodies and contacts, camera, audio, renderers, sprites and the canvas. They hold what
// is set; nothing is drawn or heard, and bodies only move by their velocity (see Host).
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public float rotation { get; set; }

        public bool isKinematic { get; set; }

        public float mass { get; set; } = 1f;

        public Vector2 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += isKinematic ? Vector2.zero : force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) => AddForce(force, mode);
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }

        public Vector2 normal { get; internal set; }
    }

    /// <summary>A contact as the host reports it: the other body's transform, the point and the normal.</summary>
    public class Collision2D
    {
        public Collision2D(Transform other, Vector2 point, Vector2 normal)
        {
            transform = other;
            contacts = new[] { new ContactPoint2D { point = point, normal = normal } };
        }

        public Transform transform { get; }

        public ContactPoint2D[] contacts { get; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Orthographic: the view's height of 2 x orthographicSize world units spans Screen.height pixels.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            float scale = Screen.height / (2f * orthographicSize);
            return new Vector3(Screen.width / 2f + offset.x * scale, Screen.height / 2f + offset.y * scale, offset.z);
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;

        public void PlayOneShot(AudioClip clip) => isPlaying |= clip != null;
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Component
    {
        public Color startColor { get; private set; } = Color.white;

        public Color endColor { get; private set; } = Color.white;

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }

    public class Canvas : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
