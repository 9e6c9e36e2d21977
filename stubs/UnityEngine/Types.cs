// A stand-in for the Unity engine: the values, components and services that the game's scripts call.
// No rendering, sound or collision response: what is played or set is kept for whoever looks.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace UnityEngine {
    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z) {
        public static Vector3 zero => new Vector3(0, 0, 0);
    }

    public struct Quaternion { }

    public record struct Color(float r, float g, float b, float a) {
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
    }

    public enum KeyCode { Return, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Z, X }

    public static class Input {
        // A key counts in the one frame in which it is pressed.
        public static bool GetKeyDown(KeyCode key) => Engine.Keys.Contains(key);
    }

    public static class Time {
        // A fixed step: every frame is a fiftieth of a second.
        public static readonly float deltaTime = .02f;
        // The time of the current physics step, which the engine moves on once a frame.
        public static float fixedTime { get; internal set; }
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + (max - min) * (float)random.NextDouble();
    }

    public static class Mathf {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Physics2D {
        /// <summary>
        /// This does nothing here, unlike Unity, where the two layers stop colliding.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
    }

    public static class Application {
        public static void Quit() => Engine.Quit = true;
    }

    /// <summary>
    /// No gravity acts here, unlike Unity, where a dynamic body falls by default.
    /// </summary>
    public class Rigidbody2D : Component {
        public Vector2 velocity;
    }

    // A box of the given size around the object's position.
    public class Collider2D : Component {
        public Vector2 size;
        public bool isTrigger;
    }

    public class Collision2D {
        public GameObject gameObject { get; internal set; }
    }

    public class Animator : Component {
        // Immutable, so that a copy of the object keeps its own.
        public ImmutableDictionary<string, bool> parameters = ImmutableDictionary<string, bool>.Empty;

        public void SetBool(string name, bool value) => parameters = parameters.SetItem(name, value);
    }

    public class AudioClip { }

    public class AudioSource : Component {
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class SpriteRenderer : Component { }
}
