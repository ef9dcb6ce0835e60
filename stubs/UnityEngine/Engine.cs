// A plain stand-in for the Unity engine (not Unity's code): the frame loop, physics, scenes and the
// host-side calls that the example and tests use to do the engine's and editor's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<(GameObject obj, float due)> destroys = new();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new();
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new();
        internal static readonly HashSet<(int, int)> ignoredLayers = new();
        internal static int scene = -1, pendingScene = -1;
        static int frame;

        /// <summary>The build settings' scenes, in order, each a method that makes its objects.</summary>
        public static readonly List<Action> scenes = new();

        /// <summary>The active objects of the loaded scene (and those kept across loads).</summary>
        public static IEnumerable<GameObject> Live() => objects.Where(g => !g.prefab && g.activeInHierarchy);

        /// <summary>Keeps the object outside every scene: never updated, found, seen or collided.</summary>
        public static GameObject Prefab(GameObject obj)
        {
            obj.prefab = true;
            foreach (var child in obj.transform.children) Prefab(child.gameObject);
            return obj;
        }

        /// <summary>Starts from nothing: every object gone, time and input reset.</summary>
        public static void Reset()
        {
            foreach (var obj in objects.ToList()) DestroyNow(obj);
            destroys.Clear();
            routines.Clear();
            contacts.Clear();
            ignoredLayers.Clear();
            scenes.Clear();
            scene = pendingScene = -1;
            Time.time = frame = 0;
            Input.Reset();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)MathF.Round(seconds / Time.fixedDeltaTime); n > 0; n--) Frame();
        }

        public static void Frame()
        {
            // Awake runs at the start of the next Frame, whereas Unity calls it as soon as an
            // active object is created or its component added.
            for (bool again = true; again;)
            {
                again = false;
                foreach (var script in Scripts())
                    if (!script.awoken && script.gameObject.activeInHierarchy)
                    {
                        script.awoken = again = true;
                        Send(script, "Awake");
                    }
            }
            foreach (var script in Scripts())
                if (script.awoken && !script.started && Active(script))
                {
                    script.started = true;
                    Send(script, "Start");
                }
            foreach (var script in Scripts()) if (script.started && Active(script)) Send(script, "FixedUpdate");
            Physics();
            foreach (var script in Scripts()) if (script.started && Active(script)) Send(script, "Update");
            foreach (var routine in routines.ToList())
            {
                // A coroutine stops only when its owner is destroyed, whereas Unity also stops it
                // when the owner's object is deactivated.
                if (routine.owner != null && routine.due > Time.time + 1e-4f) continue;
                routines.Remove(routine);
                if (routine.owner != null) Resume(routine.owner, routine.routine);
            }
            Visibility();
            foreach (var destroy in destroys.Where(d => d.due <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(destroy);
                DestroyNow(destroy.obj);
            }
            if (pendingScene >= 0)
            {
                foreach (var obj in objects.Where(g => g.transform.parent == null && !g.kept && !g.prefab).ToList()) DestroyNow(obj);
                scene = pendingScene;
                pendingScene = -1;
                scenes[scene]();
            }
            Input.EndFrame();
            Time.time = ++frame * Time.fixedDeltaTime;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            bool running = false;
            Guard(() => running = routine.MoveNext());
            if (running) routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
        }

        static List<MonoBehaviour> Scripts() => objects.Where(g => !g.prefab).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Active(MonoBehaviour script) => !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;

        static void DestroyNow(GameObject obj)
        {
            if (obj.destroyed) return;
            foreach (var child in obj.transform.children.ToList()) DestroyNow(child.gameObject);
            obj.destroyed = true;
            foreach (var component in obj.components) component.destroyed = true;
            obj.transform.parent = null;
            objects.Remove(obj);
        }

        /// <summary>Calls a script's message method, public or private, if it has one.</summary>
        static void Send(Component script, string message, params object[] args)
        {
            var key = (script.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) Guard(() => method.Invoke(script, args));
        }

        // As in Unity, an exception in a script is logged and the game goes on.
        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e)); }
        }

        static void Physics()
        {
            foreach (var body in Live().SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList()) body.Step();
            var colliders = Live().SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    // Overlap only reports contacts, with no Rigidbody2D needed and no pushing
                    // apart. In Unity, a collision needs a Rigidbody2D on one side and separates
                    // the bodies.
                    if (a.gameObject == b.gameObject || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)) || !a.Overlaps(b)) continue;
                    touching.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    foreach (var script in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(script, "OnCollisionEnter2D", new Collision2D(b));
                    foreach (var script in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(script, "OnCollisionEnter2D", new Collision2D(a));
                }
            contacts = touching;
        }

        static void Visibility()
        {
            var cam = Camera.main;
            if (cam == null) return;
            foreach (var obj in Live().ToList())
            {
                // Visibility here is whether the position lies inside the camera's view, whereas
                // Unity raises these messages from renderers.
                bool seen = cam.Sees(obj.transform.position);
                if (obj.seen != seen && (obj.seen != null || seen))
                    foreach (var script in obj.components.OfType<MonoBehaviour>().ToList())
                        Send(script, seen ? "OnBecameVisible" : "OnBecameInvisible");
                obj.seen = seen;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Physics2D
    {
        /// <summary>
        /// There is no flag to restore a pair, whereas Unity's overload takes an ignore argument
        /// that can turn collisions back on.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            Engine.ignoredLayers.Add((layer1, layer2));
            Engine.ignoredLayers.Add((layer2, layer1));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.scenes.Count;
        public static Scene GetActiveScene() => new() { buildIndex = Engine.scene };
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        /// <summary>
        /// Returns nothing and loads exactly like LoadScene, whereas Unity's returns an
        /// AsyncOperation and may take several frames.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => LoadScene(sceneBuildIndex);
    }
}
