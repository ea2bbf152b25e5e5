// Stand-in for the Unity engine: the built-in components (Camera, Animator, AudioSource, colliders,
// Rigidbody2D, ParticleSystem) and assets (Texture, AudioClip, TextAsset, ...). They keep the state
// the game sets; the Animator also sends the animation events that the scene sets on it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> Cameras = new List<Camera>();

        public Camera() { Cameras.Add(this); }

        /// <summary>The first live camera, as the scene's main camera.</summary>
        public static Camera main { get { return Cameras.FirstOrDefault(c => c != null); } }

        public float aspect { get { return (float) Screen.width / Screen.height; } }
        public float orthographicSize { get; set; } = 1;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, List<Tuple<float, string, object>>> _events = new Dictionary<string, List<Tuple<float, string, object>>>();
        private readonly List<Tuple<float, string, object>> _scheduled = new List<Tuple<float, string, object>>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public string CurrentState { get; private set; }

        public bool GetBool(string name) { return _bools.TryGetValue(name, out var value) && value; }

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
            if (value) Schedule(name);
        }

        public void SetTrigger(string name) { Schedule(name); }

        public void Play(string stateName)
        {
            CurrentState = stateName;
            Schedule(stateName);
        }

        /// <summary>
        /// The scene's animation event: seconds after the parameter is set or the state is played,
        /// the named method is sent to this object, as the clip that it starts would.
        /// </summary>
        public void AddEvent(string parameterOrState, float seconds, string functionName, object argument = null)
        {
            if (!_events.ContainsKey(parameterOrState)) _events[parameterOrState] = new List<Tuple<float, string, object>>();
            _events[parameterOrState].Add(Tuple.Create(seconds, functionName, argument));
        }

        private void Schedule(string name)
        {
            if (!_events.TryGetValue(name, out var events)) return;
            foreach (var e in events) _scheduled.Add(Tuple.Create(Time.time + e.Item1, e.Item2, e.Item3));
        }

        private void Update()
        {
            foreach (var e in _scheduled.Where(e => e.Item1 <= Time.time).ToArray())
            {
                _scheduled.Remove(e);
                SendMessage(e.Item2, e.Item3);
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake { get; set; }
        public Color startColor { get; set; }
        public bool enableEmission { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Clear does nothing in this stub and ignores withChildren, unlike Unity, which removes
        /// the live particles, and those of child systems when withChildren is true.
        /// </summary>
        public void Clear(bool withChildren) { }
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }
        public Vector2 Force { get; private set; }
        public float Torque { get; private set; }

        /// <summary>
        /// AddForce and AddTorque only add into the Force and Torque totals; no physics step ever
        /// moves or turns the body, unlike Unity's Rigidbody2D.
        /// </summary>
        public void AddForce(Vector2 force) { Force += force; }
        public void AddTorque(float torque) { Torque += torque; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class AudioClip : Object
    {
        /// <summary>Every placeholder clip lasts one second.</summary>
        public float length { get { return 1f; } }
    }

    public class AudioSource : Behaviour
    {
        private float _startedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;

        public bool isPlaying
        {
            get { return clip != null && _startedAt >= 0 && (loop || Time.time < _startedAt + clip.length); }
        }

        /// <summary>The speaker: prints the clip's name.</summary>
        public void Play()
        {
            _startedAt = Time.time;
            Console.WriteLine("Sound: " + (clip == null ? "(none)" : clip.name) + (loop ? " (looped)" : ""));
        }

        public void Stop() { _startedAt = -1; }
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
        public int width { get; set; } = 256;
        public int height { get; set; } = 256;
    }

    public class Texture2D : Texture
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Event)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.UI
{
    public class Scrollbar : MonoBehaviour
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom
        }
    }
}

namespace UnityEngine.EventSystems
{
    internal static class EventSystemsNamespace
    {
    }
}
