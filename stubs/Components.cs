// Stand-in for the Unity engine: the built-in components, UI and pointer events the scripts use,
// with plain fields in place of what a renderer, a sound card or a touch screen would do.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Camera : Component { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Animator : Component
    {
        public float speed = 1;
    }

    public class AudioSource : Component
    {
        /// <summary>The clip is added to Engine.Played for the host.</summary>
        public void PlayOneShot(AudioClip clip) { Engine.Played.Add(clip); }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 offset;
        internal Vector2 center { get { return transform.position + transform.rotation * offset; } }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class SerializeField : Attribute { }

    public static class RectTransformUtility
    {
        /// <summary>Screen pixels, with the canvas at the origin, to a point relative to the rect.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        float current;
        public float maxValue = 1;
        public float value { get { return current; } set { current = Math.Clamp(value, 0, maxValue); } }
    }

    public class Button : Component
    {
        /// <summary>The host calls it to click.</summary>
        public Action onClick;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
