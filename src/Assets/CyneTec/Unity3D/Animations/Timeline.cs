using System;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;

namespace Assets.CyneTec.Unity3D.Animations
{
    /// <summary>
    /// One animated value of a Storyboard. It starts |BeginTime| after the storyboard begins (a
    /// negative BeginTime delays it too), runs for Duration, and with AutoReverse runs back again.
    /// </summary>
    public abstract class Timeline
    {
        private bool _finished;

        public TimeSpan Duration { get; set; }
        public TimeSpan BeginTime { get; set; }
        public bool AutoReverse { get; set; }
        public EasingFunctionBase EasingFunction { get; set; }

        internal double Delay
        {
            get { return Math.Abs(BeginTime.TotalSeconds); }
        }

        internal double TotalSeconds
        {
            get { return Delay + Duration.TotalSeconds * (AutoReverse ? 2 : 1); }
        }

        internal void Reset()
        {
            _finished = false;
        }

        /// <summary>Raises Tick with the value for the given time since the storyboard began.</summary>
        internal void Apply(double elapsedSeconds)
        {
            double local = elapsedSeconds - Delay;
            if (local < 0 || _finished) return;
            double duration = Duration.TotalSeconds;
            double progress = duration <= 0 ? 1 : local / duration;
            if (AutoReverse && progress > 1) progress = Math.Max(0, 2 - progress);
            else progress = Math.Min(1, progress);
            _finished = elapsedSeconds >= TotalSeconds;
            OnTick(EasingFunction == null ? progress : EasingFunction.Ease(progress));
        }

        protected abstract void OnTick(double progress);
    }
}
