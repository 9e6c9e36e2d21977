// A stand-in for the Unity engine's player loop: the host registers its scenes by name,
// loads one and runs one frame at a time with the keys pressed in it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static string Scene;
        public static bool Quit;
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        internal static readonly List<GameObject> Destroyed = new List<GameObject>();
        internal static string NextScene;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        // Replaces the loaded scene with a new one, built by the host's code for that name.
        public static void Load(string name) {
            Objects.Clear();
            started.Clear();
            Scene = name;
            Scenes[name]();
        }

        // Start, the physics step and its messages, then Update; objects made in the frame join the next one,
        // destroyed objects and a scene asked for leave or come in at its end.
        public static void Frame(params KeyCode[] keys) {
            Keys.Clear();
            Keys.UnionWith(keys);
            var objects = Objects.ToList();
            var scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var script in scripts) {
                if (script.enabled && started.Add(script)) Send(script, "Start");
            }
            Time.fixedTime += Time.deltaTime;
            foreach (var body in objects.SelectMany(o => o.components.OfType<Rigidbody2D>())) {
                body.transform.position.x += body.velocity.x * Time.deltaTime;
                body.transform.position.y += body.velocity.y * Time.deltaTime;
            }
            var colliders = objects.SelectMany(o => o.components.OfType<Collider2D>()).ToList();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) Touch(colliders[i], colliders[j]);
            }
            foreach (var script in scripts) {
                if (script.enabled) Send(script, "Update");
            }
            Objects.RemoveAll(Destroyed.Contains);
            Destroyed.Clear();
            var next = NextScene;
            NextScene = null;
            if (next != null) Load(next);
        }

        static void Touch(Collider2D a, Collider2D b) {
            Vector3 p = a.transform.position, q = b.transform.position;
            if (Math.Abs(p.x - q.x) * 2 >= a.size.x + b.size.x || Math.Abs(p.y - q.y) * 2 >= a.size.y + b.size.y) return;
            // Any overlapping pair gets a message here, with or without a Rigidbody2D, unlike
            // Unity, which sends these messages only when one of the pair has one.
            if (a.isTrigger || b.isTrigger) {
                Send(a.gameObject, "OnTriggerStay2D", b);
                Send(b.gameObject, "OnTriggerStay2D", a);
            } else {
                Send(a.gameObject, "OnCollisionStay2D", new Collision2D { gameObject = b.gameObject });
                Send(b.gameObject, "OnCollisionStay2D", new Collision2D { gameObject = a.gameObject });
            }
        }

        static void Send(GameObject obj, string message, object arg) {
            foreach (var script in obj.components.OfType<MonoBehaviour>()) Send(script, message, arg);
        }

        // Messages are found by name, private or not, as Unity finds them.
        static void Send(MonoBehaviour script, string message, params object[] args) =>
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
