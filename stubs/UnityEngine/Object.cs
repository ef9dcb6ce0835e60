// A plain stand-in for the Unity engine (not Unity's code): objects, components and transforms,
// written from what the scripts in src/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Takes only a GameObject, whereas Unity's Destroy also removes a single component or
        /// asset.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));
        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        /// <summary>Copies the whole hierarchy; references inside it point at the copies.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(original, null, copies);
            foreach (var component in copies.Values.OfType<Component>())
                foreach (var field in Fields(component.GetType()))
                    if (field.GetValue(component) is Object target && copies.TryGetValue(target, out var mapped))
                        field.SetValue(component, mapped);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localAngle = original.transform.localAngle;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var component in original.components.Where(c => c is not Transform))
            {
                var added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                copies[component] = added;
                // Every field, private ones included, is copied as it stands, so lists and arrays
                // are shared with the original. Unity's Instantiate copies only serialized fields
                // and clones their lists.
                foreach (var field in Fields(component.GetType())) field.SetValue(added, field.GetValue(component));
            }
            foreach (var child in original.transform.children.ToList()) Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return field;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept, prefab;
        internal bool? seen;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Matches the whole name only, whereas Unity's Find also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        /// <summary>
        /// An unknown tag gives an empty array here, whereas Unity throws for a tag not defined in
        /// the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing, whereas Unity's returns a Coroutine that StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    /// <summary>Position and z rotation (degrees), relative to the parent.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        internal float localAngle;
        Transform parentTransform;
        internal readonly List<Transform> children = new();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var stays = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = stays;
            }
        }
        public int childCount => children.Count;
        float angle => localAngle + (parent == null ? 0f : parent.angle);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.angle);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.angle);
        }
        public Quaternion rotation
        {
            get => new() { z = angle };
            set => localAngle = value.z - (parent == null ? 0f : parent.angle);
        }
        public Vector3 up => Turn(new Vector3(0f, 1f, 0f), angle);

        static Vector3 Turn(Vector3 v, float degrees)
        {
            float cos = MathF.Cos(degrees * Mathf.Deg2Rad), sin = MathF.Sin(degrees * Mathf.Deg2Rad);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }
}
