// A stand-in of the Unity engine: the built-in components, with no audio, rendering or physics engine
// behind them. Plays are written to the log; a rigidbody keeps its velocity but nothing moves it; the host
// delivers collisions by calling OnTriggerEnter2D / OnCollisionEnter2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        [NonSerialized] private bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = true;
            if (!mute) Host.Write("music: " + (clip == null ? "none" : clip.name) + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) Debug.LogError("PlayOneShot was called with a null AudioClip.");
            else if (!mute) Host.Write("sound: " + clip.name);
        }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    /// <summary>Alive for its duration after it plays; plays when its object becomes active (play on awake).</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool playOnAwake = true;
        public bool enableEmission = true;
        [NonSerialized] private float startTime = float.NegativeInfinity;

        public bool isPlaying { get { return Time.time < startTime + duration; } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) p.startTime = Time.time;
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) if (p.isPlaying) return true;
            return false;
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        internal override void EngineEnable() { if (playOnAwake) startTime = Time.time; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<string, float> floats;

        public void Play(string stateName) { Host.Write("animation: " + stateName); }

        public void SetFloat(string name, float value)
        {
            if (floats == null) floats = new Dictionary<string, float>();
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float v;
            // An unknown parameter gives 0 here without a word, and SetFloat stores any name;
            // Unity's Animator also logs a warning that the parameter does not exist.
            return floats != null && floats.TryGetValue(name, out v) ? v : 0f;
        }
    }

    /// <summary>A screen point is the world point: there is no screen.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            // A Force is added here at once, as a single 0.02-second step; Unity adds it at its
            // next physics step, which lasts Time.fixedDeltaTime.
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : 0.02f);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class HingeJoint2D : Behaviour { }

    public class Collision2D
    {
        readonly GameObject other;
        public Collision2D(GameObject other) { this.other = other; }
        public GameObject gameObject { get { return other; } }
    }
}
