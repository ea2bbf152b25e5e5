/*
 * Spells the current animal's name with Letter objects centred horizontally, while the corners
 * show animal heads. ShowLayout places the letters and then shows the corners with a 700 ms
 * fade-in. Animal must be set first.
 */
using reading.Scripts.Models.LearnToBlend;
using UnityEngine;

namespace reading.Scripts.Models.TryReading
{
    public class HeadsLayout : TryReadingLayout
    {
        public Letter[] Letters;

        [HideInInspector]
        public SkateAnimal Animal;

        public override void SetCorners(SkateAnimal[] animals)
        {
            CornersManager.SetCorners(animals, false);
        }

        public override void ShowLayout()
        {
            ShowSkate();
            CornersManager.SetCornersActive(true);
            CornersManager.AnimateAlphaCorners(0f, 1f, 700, null);
        }

        /// <summary>
        /// Two passes: the first sums letter widths, with 'm' and 'w' counted 1.5× wide; the second
        /// puts each letter's centre at a running offset minus half the total. Example: widths 40,
        /// 60 and 40 give a total of 140 and centres of −50, 0 and 50.
        /// </summary>
        private void ShowSkate()
        {
            var fullwidth = 0;
            var lettersWidth = new int[Letters.Length];

            for (var i = 0; i < Animal.Name.Length; i++)
            {
                var letter = Animal.Name[i];
                // Letters beyond the available Letter slots are neither measured nor placed.
                if (i >= Letters.Length)
                    break;
                if (letter == 'm' || letter == 'w') // make wider letter
                    lettersWidth[i] = (int)(Letters[i].LetterWidget.width*1.5f);
                else
                    lettersWidth[i] = Letters[i].LetterWidget.width;
                
                fullwidth += lettersWidth[i];
            }

            float widthOffset = 0;

            for (var i = 0; i < Animal.Name.Length; i++)
            {
                var letter = Animal.Name[i];
                if (i >= Letters.Length)
                    break;

                // Each step moves by half the previous width plus half the current one, so
                // neighbouring letters touch edge to edge.
                widthOffset += i >= 1 ? (0.5f*(lettersWidth[i - 1] + lettersWidth[i])) : 0.5f*lettersWidth[i];

                // Vertical position is 0.15 × the widget height, which ignores the 1.5× width
                // rule.
                Letters[i].transform.localPosition = new Vector3(widthOffset - 0.5f*fullwidth, 0.15f*Letters[i].LetterWidget.height);

                Letters[i].LetterName = letter.ToString();
                Letters[i].HightlightWhenPress = true;
            }
        }

        /// <summary>
        /// Turns every Letter collider on or off, including slots beyond the name's length, then
        /// the corner buttons through the base class.
        /// </summary>
        public override void SetTouchStatus(bool enableTouches)
        {
            foreach (var letter in Letters)
                letter.GetComponent<BoxCollider>().enabled = enableTouches;

            base.SetTouchStatus(enableTouches);
        }
    }
}
