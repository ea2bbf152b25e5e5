using System;
using Assets.CyneTec.Unity3D.Animations;
using UnityEngine;

namespace reading.Scripts.Models.Rocket
{
    /// <summary>
    /// The flame under the rocket: it grows as the time runs out, flares up at blast-off and dies
    /// down when the rocket crumbles.
    /// </summary>
    public class Ignition : MonoBehaviour
    {
        public void SwitchOn()
        {
            gameObject.SetActive(true);
        }

        public void SwitchOff()
        {
            gameObject.SetActive(false);
        }

        public void SetSize(float size)
        {
            transform.localScale = Vector3.one * size;
        }

        public void SetPosition(int y)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, y);
        }

        public void AnimateGrowingUp()
        {
            SwitchOn();
            Grow(transform.localScale.x, 2, null);
        }

        public void AnimateGrowingDown()
        {
            Grow(transform.localScale.x, 0, SwitchOff);
        }

        private void Grow(float from, float to, Action onComplete)
        {
            var size = new DoubleAnimation {From = from, To = to, Duration = TimeSpan.FromSeconds(0.5)};
            size.Tick += value => SetSize((float) value);
            Storyboard.Play(gameObject, size, onComplete);
        }
    }
}
