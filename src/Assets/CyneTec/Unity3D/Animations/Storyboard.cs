using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Animations
{
    /// <summary>
    /// A component that plays its Children over frames from Begin and raises Completed after the
    /// last one ends. Disabling the component pauses it and keeps the elapsed time; Stop cancels.
    /// </summary>
    public class Storyboard : MonoBehaviour
    {
        private double _elapsed;
        private bool _running;

        public List<Timeline> Children { get; } = new List<Timeline>();

        public event EventHandler Completed;

        /// <summary>Plays one animation on a storyboard of its own on the object, then removes it and calls onComplete.</summary>
        public static void Play(GameObject target, Timeline animation, Action onComplete)
        {
            var storyboard = target.AddComponent<Storyboard>();
            storyboard.Children.Add(animation);
            storyboard.Completed += (sender, args) =>
            {
                Destroy(storyboard);
                if (onComplete != null) onComplete();
            };
            storyboard.Begin();
        }

        public void Begin()
        {
            _elapsed = 0;
            _running = true;
            foreach (var child in Children) child.Reset();
        }

        public void Stop()
        {
            _running = false;
        }

        private void Update()
        {
            if (!_running) return;
            _elapsed += Time.deltaTime;
            foreach (var child in Children.ToArray()) child.Apply(_elapsed);
            if (Children.Count > 0 && _elapsed < Children.Max(c => c.TotalSeconds)) return;

            _running = false;
            if (Completed != null) Completed(this, EventArgs.Empty);
        }
    }
}
