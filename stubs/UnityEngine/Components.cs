// A plain stand-in for the Unity engine (not Unity's code): physics bodies, colliders, camera,
// input, time, sound, animation, log and UI, written from what the scripts in src/ call. Nothing
// is drawn or played: the speaker, the screen's transitions and the log write to the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public Vector2 velocity;
        Vector2? moveTo;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        public float rotation
        {
            get => transform.rotation.z;
            set => transform.rotation = new Quaternion { z = value };
        }
        public void MovePosition(Vector2 position) => moveTo = position;
        /// <summary>
        /// The body turns and scales nothing here, and the box ignores the transform's rotation;
        /// Unity's BoxCollider2D turns and scales with its transform.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force * (1f / mass);

        internal void Step()
        {
            position = moveTo ?? position + velocity * Time.fixedDeltaTime;
            moveTo = null;
        }
    }

    /// <summary>Axis-aligned: the box's offset and size about the object's position.</summary>
    public class BoxCollider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = new(1f, 1f);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 gap = (Vector2)transform.position + offset - ((Vector2)other.transform.position + other.offset);
            return MathF.Abs(gap.x) * 2f < size.x + other.size.x && MathF.Abs(gap.y) * 2f < size.y + other.size.y;
        }
    }

    public class Collision2D
    {
        internal Collision2D(BoxCollider2D collider) => this.collider = collider;
        public BoxCollider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    /// <summary>Orthographic: the view is 2 × orthographicSize high and as wide as the pixels make it.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// Plain fields that the host sets; Unity's pixelWidth and pixelHeight are read-only.
        /// </summary>
        public int pixelWidth, pixelHeight;

        /// <summary>
        /// Takes the first live camera tagged MainCamera without checking enabled, whereas Unity's
        /// Camera.main returns only an enabled one.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        float halfWidth => orthographicSize * pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 position) => new(
            transform.position.x + (position.x / pixelWidth * 2f - 1f) * halfWidth,
            transform.position.y + (position.y / pixelHeight * 2f - 1f) * orthographicSize, position.z);
        /// <summary>
        /// z is 0 here, whereas Unity's WorldToScreenPoint gives the distance from the camera in z.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => new(
            ((position.x - transform.position.x) / halfWidth + 1f) / 2f * pixelWidth,
            ((position.y - transform.position.y) / orthographicSize + 1f) / 2f * pixelHeight, 0f);
        internal bool Sees(Vector3 position) =>
            MathF.Abs(position.x - transform.position.x) <= halfWidth && MathF.Abs(position.y - transform.position.y) <= orthographicSize;
    }

    public enum KeyCode { Space, Escape, H, K }

    /// <summary>The keyboard and mouse: the host sets them; a Down lasts one frame.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new();
        static readonly HashSet<string> held = new(), pressed = new();
        static readonly HashSet<KeyCode> keys = new();

        /// <summary>
        /// Settable so the host can aim, whereas in Unity mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressKey(KeyCode key) => keys.Add(key);
        public static void SetButton(string buttonName, bool down)
        {
            if (!down) held.Remove(buttonName);
            else if (held.Add(buttonName)) pressed.Add(buttonName);
        }

        internal static void EndFrame() { pressed.Clear(); keys.Clear(); }
        internal static void Reset() { axes.Clear(); held.Clear(); EndFrame(); mousePosition = default; }
    }

    /// <summary>A fixed 0.02 s a frame.</summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
    }

    public static class Application
    {
        /// <summary>Quit ends the running game through this event, not the process.</summary>
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Console.WriteLine("transition: " + name);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public void Play() => Console.WriteLine("sound: " + clip?.name);
    }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class MinAttribute : Attribute { public MinAttribute(float min) { } }
    public class HideInInspectorAttribute : Attribute { }
}

namespace UnityEngine.Audio
{
    // The scripts import this namespace but call nothing in it.
    class Unused { }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    /// <summary>The value stays within 0..maxValue.</summary>
    public class Slider : MonoBehaviour
    {
        public float maxValue = 1f;
        float current;
        public float value
        {
            get => current;
            set => current = Mathf.Max(0f, Mathf.Min(value, maxValue));
        }
    }
}
