// Stand-in for the Unity engine (UnityEngine.GameObject): a named object holding components, with
// activeSelf/activeInHierarchy and the engine's Awake/OnEnable/OnDisable calls on activation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelfValue = true;
        private bool _activeNotified;
        private readonly Transform _transform;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool activate)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
            Engine.All.Add(this);
            if (activate) UpdateActivation();
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public bool activeSelf { get { return ActiveSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (Destroyed || !ActiveSelfValue) return false;
                var parent = _transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (ActiveSelfValue == value) return;
            ActiveSelfValue = value;
            UpdateActivation();
        }

        internal void Attach(Component component)
        {
            component.GameObjectRef = this;
            Components.Add(component);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable wherever the active state in the hierarchy changed.</summary>
        internal void UpdateActivation()
        {
            if (Engine.Cloning || Destroyed) return;
            bool active = activeInHierarchy;
            if (active != _activeNotified)
            {
                _activeNotified = active;
                foreach (var component in Components.ToArray())
                {
                    if (active) component.Activate();
                    else component.Deactivate();
                }
            }
            foreach (var child in _transform.Children.ToArray()) child.gameObject.UpdateActivation();
        }

        internal bool ActiveNotified { get { return _activeNotified; } }

        public T AddComponent<T>() where T : Component
        {
            var component = (T) Activator.CreateInstance(typeof(T), true);
            Attach(component);
            if (_activeNotified) component.Activate();
            return component;
        }

        public Component AddComponent(Type type)
        {
            var component = (Component) Activator.CreateInstance(type, true);
            Attach(component);
            if (_activeNotified) component.Activate();
            return component;
        }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(c => !c.Destroyed && type.IsInstanceOfType(c));
        }

        public T GetComponent<T>()
        {
            foreach (var c in Components)
                if (!c.Destroyed && c is T) return (T) (object) c;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return Components.Where(c => !c.Destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            result.AddRange(go.GetComponents<T>());
            foreach (var child in go._transform.Children) Collect(child.gameObject, includeInactive, result);
        }

        /// <summary>Calls the named method on every component that has it; a receiver may leave out the argument.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in Components.ToArray())
            {
                if (component.Destroyed) continue;
                var method = Engine.FindMessage(component.GetType(), methodName);
                // A component without the method is skipped silently, and a message that no
                // component receives gives no error, unlike Unity, whose default SendMessage logs
                // an error when nothing receives it.
                if (method == null) continue;
                var parameters = method.GetParameters();
                if (parameters.Length == 0) Engine.Invoke(method, component, null);
                else Engine.Invoke(method, component, new[] { value ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) });
            }
        }

        internal override void DestroyNow()
        {
            if (Destroyed) return;
            foreach (var child in _transform.Children.ToArray()) child.gameObject.DestroyNow();
            if (_activeNotified)
                foreach (var component in Components.ToArray()) component.Deactivate();
            foreach (var component in Components.ToArray()) component.DestroyNow();
            _transform.SetParent(null);
            Engine.All.Remove(this);
            base.DestroyNow();
        }
    }
}
