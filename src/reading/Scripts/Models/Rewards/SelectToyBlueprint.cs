using System;
using UnityEngine;

namespace reading.Scripts.Models.Rewards
{
    /// <summary>
    /// A toy's blueprint on the choose-toy strip. It shows whether the toy is locked in the lite
    /// build, already assembled or ready to choose, and a tick when chosen; taps raise Clicked and
    /// drags (the strip being scrolled) raise DragEvent.
    /// </summary>
    public class SelectToyBlueprint : MonoBehaviour
    {
        public string RewardId;
        public bool LockedInLite;
        public GameObject LockIcon;
        public GameObject AssembledMark;
        public GameObject Tick;

        public event Action Clicked;
        public event EventHandler DragEvent;

        public void DrawLocked() { LockIcon.SetActive(true); }
        public void DrawUnlocked() { LockIcon.SetActive(false); }
        public void DrawAsAssembled() { AssembledMark.SetActive(true); }
        public void DrawAsReadyToSelect() { AssembledMark.SetActive(false); }
        public void Check() { Tick.SetActive(true); }
        public void Uncheck() { Tick.SetActive(false); }

        private void OnClick()
        {
            if (Clicked != null) Clicked();
        }

        private void OnDrag(Vector2 delta)
        {
            if (DragEvent != null) DragEvent(this, EventArgs.Empty);
        }
    }
}
