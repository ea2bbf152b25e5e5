using System;
using UnityEngine;
using Assets.CyneTec.Unity3D.Timer;
namespace reading.Scripts
{
    /// <summary>
    /// Plays a spoken hint after a first delay, then repeats it on a timer until the set count is
    /// reached or Stop is called.
    /// </summary>
    public class RepeatHint
    {
        private TimeSpan _firstInterval;
        private TimeSpan _regularInterval;
        private Func<TimeSpan> _actionWithLength;
        private DispatcherTimer _dt;
        private readonly int _maxRepeatCount;
        private readonly TimeSpan _firstIntervalValue;
        private readonly int _firstPlayCount;
        private int _currentRepeatCount;


        /// <param name="actionWithLength">In this method are responsibility to start play hint sound. Return length only. without wait.</param>
        public RepeatHint(GameObject parentGo, TimeSpan firstInterval, TimeSpan regularInterval, int maxRepeatCount, Func<TimeSpan> actionWithLength)
        {
            _firstInterval = firstInterval;
            _regularInterval = regularInterval;
            _maxRepeatCount = maxRepeatCount;
            _actionWithLength = actionWithLength;
            // The timer lives as a component on the given object, so disabling that object stops
            // it without destroying it.
            _dt = parentGo.AddComponent<DispatcherTimer>();
            _dt.Interval = firstInterval;
            _dt.DestroyOnDisable = false;
            _dt.StopOnDisable = true;
            _dt.IsLooped = true;
            _dt.Tick += (sender, args) =>
            {
                _currentRepeatCount++;

                // With a max of 3, ticks 1 to 3 play the hint and tick 4 stops the timer.
                if (_currentRepeatCount > _maxRepeatCount)
                {
                    _dt.Stop();
                    return;
                }


                // The next wait counts from the start of the clip, so adding its length keeps the
                // pause after it ends; 2 s regular plus a 3 s clip gives 5 s.
                _dt.Interval = (_currentRepeatCount < _firstPlayCount ? _firstIntervalValue : _regularInterval) + _actionWithLength();
                _dt.Begin();
            };
        }

        /// <summary>
        /// A hint that repeats until Stop: the first hint waits timeInterval (or the wait that
        /// StartWithFirstInterval gives), the ones after it up to the firstPlayCount-th wait
        /// firstIntervalValue, and later ones timeInterval again.
        /// </summary>
        public RepeatHint(GameObject parentGo, TimeSpan timeInterval, TimeSpan firstIntervalValue, Func<TimeSpan> hintAction, int firstPlayCount)
            : this(parentGo, timeInterval, timeInterval, int.MaxValue, hintAction)
        {
            _firstIntervalValue = firstIntervalValue;
            _firstPlayCount = firstPlayCount;
        }

        public void Start()
        {
            StartWithFirstInterval(_firstInterval);
        }

        public void StartWithFirstInterval(TimeSpan firstInterval)
        {
            _dt.Interval = firstInterval;
            // Resetting the count lets a restart play the full number of repeats again.
            _currentRepeatCount = 0;
            _dt.Begin();
        }

        public void Stop()
        {
            _dt.Stop();
        }
    }
}
