using System;
using NGUI.Scripts.UI;
using UnityEngine;

namespace reading.Scripts.Models.Baseball
{
    /// <summary>
    /// A pitched ball carrying a word. It flies across the field for FlightSeconds; a tap raises
    /// HitEvent, and a ball that leaves the field untapped raises OutEvent. Either way it is gone
    /// at the end of its flight.
    /// </summary>
    public class Ball2D : MonoBehaviour
    {
        public UILabel WordLabel;
        public Vector3 Velocity = new Vector3(-0.5f, 0);
        public float FlightSeconds = 4;

        private string _word;
        private float _flown;
        private bool _tapped;

        public event Action<Ball2D> HitEvent;
        public event Action OutEvent;

        public string Word
        {
            get { return _word; }
            set
            {
                _word = value;
                WordLabel.text = value;
            }
        }

        private void Update()
        {
            _flown += Time.deltaTime;
            transform.localPosition += Velocity * Time.deltaTime;
            if (_flown < FlightSeconds) return;
            Destroy(gameObject);
            if (!_tapped && OutEvent != null) OutEvent();
        }

        private void OnClick()
        {
            if (_tapped) return;
            _tapped = true;
            if (HitEvent != null) HitEvent(this);
        }
    }
}
