using System;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Timer
{
    /// <summary>
    /// A timer component that counts frame time and raises Tick once Interval has passed since
    /// Begin. It ticks once unless IsLooped is set. Begin restarts it, also from inside Tick.
    /// </summary>
    public class DispatcherTimer : MonoBehaviour
    {
        private float _elapsed;
        private bool _running;

        public TimeSpan Interval { get; set; }

        public int IntervalMilliseconds
        {
            set { Interval = TimeSpan.FromMilliseconds(value); }
        }

        public bool IsLooped { get; set; }

        /// <summary>Disabling the object destroys the timer, so it never ticks.</summary>
        public bool DestroyOnDisable { get; set; }

        /// <summary>Disabling the object stops the timer.</summary>
        public bool StopOnDisable { get; set; }

        public event EventHandler Tick;

        public void Begin()
        {
            _elapsed = 0;
            _running = true;
        }

        public void Stop()
        {
            _running = false;
        }

        private void Update()
        {
            if (!_running) return;
            _elapsed += Time.deltaTime;
            if (_elapsed < Interval.TotalSeconds) return;

            _elapsed = 0;
            _running = IsLooped;
            if (Tick != null) Tick(this, EventArgs.Empty);
        }

        private void OnDisable()
        {
            if (DestroyOnDisable) Destroy(this);
            else if (StopOnDisable) Stop();
        }
    }
}
