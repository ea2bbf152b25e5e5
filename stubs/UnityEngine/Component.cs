// Stand-in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour): components on a
// GameObject, the engine's calls into scripts and coroutines.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject GameObjectRef;
        internal bool Awoken;
        internal bool Started;

        public GameObject gameObject { get { return GameObjectRef; } }
        public Transform transform { get { return GameObjectRef.transform; } }

        public override string name
        {
            get { return GameObjectRef != null ? GameObjectRef.name : base.name; }
            set { if (GameObjectRef != null) GameObjectRef.name = value; else base.name = value; }
        }

        public T GetComponent<T>() { return GameObjectRef.GetComponent<T>(); }
        public T[] GetComponents<T>() { return GameObjectRef.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return GameObjectRef.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { GameObjectRef.SendMessage(methodName, value); }

        internal virtual bool IsEnabled { get { return true; } }

        internal void Activate()
        {
            if (!Awoken)
            {
                Awoken = true;
                Engine.Call(this, "Awake");
            }
            if (IsEnabled && !Destroyed && GameObjectRef.ActiveNotified) Engine.Call(this, "OnEnable");
        }

        internal void Deactivate()
        {
            if (Awoken && IsEnabled) Engine.Call(this, "OnDisable");
            Engine.StopCoroutines(this);
        }

        internal override void DestroyNow()
        {
            if (Destroyed) return;
            if (!(this is Transform) && GameObjectRef != null && !GameObjectRef.Destroyed)
            {
                if (GameObjectRef.ActiveNotified) Deactivate();
                GameObjectRef.Components.Remove(this);
            }
            if (Awoken) Engine.Call(this, "OnDestroy");
            Engine.StopCoroutines(this);
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!Awoken || GameObjectRef == null || !GameObjectRef.ActiveNotified) return;
                if (value) Engine.Call(this, "OnEnable");
                else Engine.Call(this, "OnDisable");
            }
        }

        internal override bool IsEnabled { get { return _enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine up to its first yield now, and on from there each frame. On an inactive
        /// object nothing starts and an error is logged.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Engine.Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal readonly Component Owner;
        private readonly System.Collections.Generic.Stack<IEnumerator> _routines = new System.Collections.Generic.Stack<IEnumerator>();
        internal float ResumeAt;
        internal bool Done;

        internal Coroutine(Component owner, IEnumerator routine)
        {
            Owner = owner;
            _routines.Push(routine);
        }

        internal void Advance()
        {
            while (_routines.Count > 0)
            {
                var routine = _routines.Peek();
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (System.Exception e)
                {
                    Engine.LogException(e);
                    break;
                }
                if (!moved)
                {
                    _routines.Pop();
                    continue;
                }
                var current = routine.Current;
                var wait = current as WaitForSeconds;
                var nested = current as IEnumerator;
                if (nested != null)
                {
                    _routines.Push(nested);
                    continue;
                }
                // A yielded Coroutine, such as the result of StartCoroutine, is neither
                // WaitForSeconds nor IEnumerator, so in this stub it resumes at the current time
                // without waiting, unlike Unity, which waits until that coroutine has finished.
                ResumeAt = wait != null ? Time.time + wait.Seconds : Time.time;
                return;
            }
            Done = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
