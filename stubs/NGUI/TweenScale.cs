// Replacement for the NGUI UI library (NGUI.Scripts.Tweening.TweenScale): scales its object from
// `from` to `to` over `duration` seconds once played, then sends callWhenFinished to eventReceiver.
using UnityEngine;

namespace NGUI.Scripts.Tweening
{
    public class TweenScale : MonoBehaviour
    {
        public Vector3 from = Vector3.one;
        public Vector3 to = Vector3.one;
        public float duration = 1f;
        public GameObject eventReceiver;
        public string callWhenFinished;

        private float _elapsed;

        public void PlayForward()
        {
            _elapsed = 0;
            enabled = true;
        }

        private void Update()
        {
            _elapsed += Time.deltaTime;
            float factor = duration <= 0 ? 1 : Mathf.Max(0, System.Math.Min(1f, _elapsed / duration));
            transform.localScale = from + (to - from) * factor;
            if (factor < 1) return;
            enabled = false;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this);
        }
    }
}
