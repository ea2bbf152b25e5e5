/*
 * Runs the plane's show as two chained flights. Both legs last FlightSeconds, and the second leg
 * is passed to the first as its completion callback. The item's texture is loaded by
 * CurrentItemName before take-off. HideCompleted is read only when the last flight ends, so it can
 * be set after FlyToCenter is called.
 */
using System;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Application;
using NGUI.Scripts.UI;
using UnityEngine;

namespace reading.Scripts.Models.LearnToBlend
{
    /// <summary>
    /// The plane that brings the blended word's item: it flies from the start position to the
    /// centre showing the item, waits, flies off out of sight to the end position and calls
    /// HideCompleted.
    /// </summary>
    public class Airplane : PlayableMonoBehaviour
    {
        public Vector3 StartPosition;
        public Vector3 CenterPosition;
        public Vector3 EndPosition;
        public UITexture ItemTexture;
        /// <summary>
        /// Length in seconds of each leg. The defaults give 2 s in, 2 s at the centre and 2 s out.
        /// </summary>
        public float FlightSeconds = 2;
        public float ShowSeconds = 2;

        public string CurrentItemName { get; set; }
        public Action HideCompleted { get; set; }

        public void MoveToStartPosition()
        {
            // Jumps there with no animation, for example to reset the plane before a flight.
            Position = StartPosition;
        }

        public void MoveToEndPosition()
        {
            Position = EndPosition;
        }

        public void FlyToCenter()
        {
            // Loads "Images/Things/" plus the item name, so "cat" loads "Images/Things/cat".
            ItemTexture.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>("Images/Things/" + CurrentItemName);
            Application.MediaPlayer.PlaySoundEffect(SoundName.LearnToBlendPlaneEffect);
            // The second leg starts from the centre with a delay of ShowSeconds, which is how the
            // plane hangs at the centre.
            Fly(StartPosition, CenterPosition, 0, () =>
                Fly(CenterPosition, EndPosition, ShowSeconds, () =>
                {
                    if (HideCompleted != null) HideCompleted();
                }));
        }

        private void Fly(Vector3 from, Vector3 to, float delaySeconds, Action onComplete)
        {
            // BeginTime delays the start of the flight, while Duration stays FlightSeconds.
            var flight = new Vector3Animation {From = from, To = to, Duration = TimeSpan.FromSeconds(FlightSeconds), BeginTime = TimeSpan.FromSeconds(delaySeconds)};
            flight.Tick += value => Position = value;
            Storyboard.Play(gameObject, flight, onComplete);
            // The departure sound uses the same delay as the flight, so it plays when the plane
            // leaves. The first leg has no delay and plays no departure sound.
            if (delaySeconds > 0) gameObject.PerformAfterDelay(() => Application.MediaPlayer.PlaySoundEffect(SoundName.LearnToBlendPlaneAwayEffect), TimeSpan.FromSeconds(delaySeconds));
        }
    }
}
