/*
 * Builds a centred row of star sprites and marks the first FilledCount of them as filled.
 * DrawProgressItems rebuilds the row, moves the bar above or below the centre, and then reapplies
 * the current FilledCount without animation. Both FillProgress overloads go through Fill, which
 * compares the new count with the old FilledCount to choose which stars pulse.
 */
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.ProgressTools;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.ProgressTools
{
    /// <summary>
    /// A row of stars, one per item, at the top or the bottom of the screen. Filled stars show
    /// the progress; newly filled ones pulse.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        public const string FilledSprite = "star_full";
        public const string EmptySprite = "star_empty";
        public float ItemSpacing = 90;
        public float DistanceFromCenter = 680;

        private readonly List<UISprite> _items = new List<UISprite>();

        public int ItemsCount { get; set; } = 1;
        public ProgressBarLayout Layout { get; set; }
        public int FilledCount { get; private set; }

        public void DrawProgressItems()
        {
            foreach (var item in _items) Destroy(item.gameObject);
            _items.Clear();
            transform.localPosition = new Vector3(transform.localPosition.x,
                Layout == ProgressBarLayout.TopOfScreen ? DistanceFromCenter : -DistanceFromCenter);
            for (int i = 0; i < ItemsCount; i++)
            {
                var star = new GameObject("Star" + i);
                star.transform.SetParent(transform);
                // Centres the row on x 0: with 3 items and a spacing of 90, the stars sit at -90,
                // 0 and 90.
                star.transform.localPosition = new Vector3((i - (ItemsCount - 1) / 2f) * ItemSpacing, 0);
                _items.Add(star.AddComponent<UISprite>());
            }
            // Reapplies the stored count, so a rebuild keeps the progress shown.
            Fill(FilledCount, false);
        }

        /// <summary>Fills the given fraction (0 to 1) of the stars.</summary>
        public void FillProgress(float progress, bool animateNewStars)
        {
            // Rounds to the nearest star: 0.5 of 5 stars is 2.5, and Math.Round's default rounding
            // to even makes that 2.
            Fill((int) System.Math.Round(progress * ItemsCount), animateNewStars);
        }

        /// <summary>Fills the given number of stars, pulsing the new ones.</summary>
        public void FillProgress(int filledItemsCount)
        {
            Fill(filledItemsCount, true);
        }

        private void Fill(int count, bool animateNewStars)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].spriteName = i < count ? FilledSprite : EmptySprite;
                // Only stars between the old FilledCount and the new count pulse: going from 2 to
                // 4 pulses stars 2 and 3, and lowering the count pulses none.
                if (animateNewStars && i >= FilledCount && i < count) Pulse(_items[i].transform);
            }
            FilledCount = count;
        }

        private static void Pulse(Transform star)
        {
            var animation = new DoubleAnimation {From = 1, To = 1.3, Duration = System.TimeSpan.FromSeconds(0.3), AutoReverse = true};
            animation.Tick += value => star.localScale = Vector3.one * (float) value;
            Storyboard.Play(star.gameObject, animation, null);
        }
    }
}
