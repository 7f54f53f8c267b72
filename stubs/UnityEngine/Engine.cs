// Stands in for the Unity engine (not a rebuilt Unity): the host's side of it, one small frame loop that
// the example and the tests drive. Each frame is 0.02 s of real time: Start on new behaviours, then
// FixedUpdate and a physics step for each Time.fixedDeltaTime of scaled time, Update, the coroutines,
// LateUpdate, and a scene load asked for during the frame. These are the only members the host calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        // Each scene's builder by name, as Unity's build settings list scenes.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        // The layer names by number, as the project's tag manager has them.
        public static string[] Layers = { "Default" };
        // Where print writes.
        public static TextWriter Output = Console.Out;
        // The scene's objects, in the order they were made.
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static bool Quit { get; internal set; }

        internal static string activeScene, pendingScene;
        static readonly List<(IEnumerator routine, int frame)> routines = new List<(IEnumerator, int)>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static int frame;
        static float fixedTime;

        // A fresh start on the given scene.
        public static void Start(string scene)
        {
            Quit = false;
            frame = 0;
            fixedTime = 0f;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = FrameTime;
            Time.realtimeSinceStartup = 0f;
            Input.held.Clear();
            Load(scene);
        }

        // Takes an object the host has built, with its children, out of the scene, to be instantiated.
        public static GameObject Prefab(GameObject prefab)
        {
            Objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) Prefab(child.gameObject);
            return prefab;
        }

        // One frame, with these input names held (an axis with its value).
        public static void Frame(IDictionary<string, float> held)
        {
            Input.before = Input.held;
            Input.held = new Dictionary<string, float>(held);
            frame++;
            Time.realtimeSinceStartup = frame * FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;

            MonoBehaviour[] fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }

            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-6f; fixedTime -= Time.fixedDeltaTime)
            {
                SendAll("FixedUpdate");
                Step(Time.fixedDeltaTime);
            }

            SendAll("Update");
            foreach (var routine in routines.ToArray())
                if (routine.frame < frame && !routine.routine.MoveNext()) routines.Remove(routine);
            SendAll("LateUpdate");

            if (pendingScene != null) Load(pendingScene);
        }

        // Runs to the first yield at once; from the next frame on, on to the next yield each frame.
        internal static void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((routine, frame));
        }

        static void Load(string scene)
        {
            Objects.Clear();
            routines.Clear();
            contacts.Clear();
            activeScene = scene;
            pendingScene = null;
            Scenes[scene]();
        }

        static T[] Components<T>() => Objects.SelectMany(o => o.components.OfType<T>()).ToArray();

        static IEnumerable<MonoBehaviour> Behaviours() => Components<MonoBehaviour>().Where(b => b.enabled);

        static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started).ToArray()) Send(behaviour, message);
        }

        // A message is found by name, private or public, and by its parameter count.
        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message, args.Length);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = key.Item1.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Gravity, moving, pushing bodies out of the colliders that have none, and the trigger messages.
        static void Step(float dt)
        {
            Collider2D[] colliders = Components<Collider2D>();
            foreach (Rigidbody2D body in Components<Rigidbody2D>())
            {
                if (!body.isKinematic) body.velocity += Physics2D.gravity * (body.gravityScale * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
                if (!body.freezeRotation) body.rotation += body.angularVelocity * dt;
                if (body.isKinematic) continue;

                foreach (Collider2D solid in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
                    foreach (Collider2D ground in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null && Meet(solid, c)))
                        PushOut(body, solid, ground);
            }

            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    bool touching = (a.isTrigger || b.isTrigger) && (bodyA != null || bodyB != null) && bodyA != bodyB && Meet(a, b);
                    string message = touching ? (contacts.Add((a, b)) ? "OnTriggerEnter2D" : "OnTriggerStay2D")
                        : contacts.Remove((a, b)) ? "OnTriggerExit2D" : null;
                    if (message == null) continue;
                    Tell(a, message, b);
                    Tell(b, message, a);
                }
            }
        }

        // Enabled, on layers that are not ignored, and the boxes around them overlap.
        static bool Meet(Collider2D a, Collider2D b)
        {
            Vector2 overlap = Overlap(a, b);
            return a.enabled && b.enabled && !Physics2D.ignored.Contains((a.gameObject.layer, b.gameObject.layer))
                && overlap.x > 0f && overlap.y > 0f;
        }

        static Vector2 Overlap(Collider2D a, Collider2D b)
        {
            Vector2 apart = a.transform.position - b.transform.position;
            return new Vector2(a.extents.x + b.extents.x - Mathf.Abs(apart.x), a.extents.y + b.extents.y - Mathf.Abs(apart.y));
        }

        // Out along the shallower axis; that part of the velocity turned back times the bounciness.
        static void PushOut(Rigidbody2D body, Collider2D solid, Collider2D ground)
        {
            Vector2 overlap = Overlap(solid, ground);
            int axis = overlap.x < overlap.y ? 0 : 1;
            float side = Mathf.Sign(solid.transform.position[axis] - ground.transform.position[axis]);
            Vector3 position = body.transform.position;
            position[axis] += side * overlap[axis];
            body.transform.position = position;

            Vector2 velocity = body.velocity;
            if (velocity[axis] * side < 0f)
                velocity[axis] *= solid.sharedMaterial == null ? 0f : -solid.sharedMaterial.bounciness;
            body.velocity = velocity;
        }

        // To the behaviours on the collider's object and on its body's object.
        static void Tell(Collider2D collider, string message, Collider2D other)
        {
            IEnumerable<Component> components = collider.gameObject.components;
            Rigidbody2D body = collider.attachedRigidbody;
            if (body != null && body.gameObject != collider.gameObject) components = components.Concat(body.gameObject.components);
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) Send(behaviour, message, other);
        }
    }
}
