/*
 * Holds the popup's labels, buttons and background, and sets the text, the number of buttons and
 * the drawing depth from the caller's values.
 */
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Popup
{
    /// <summary>A popup with a title, a message and one or two buttons.</summary>
    public class TextPopUp : MonoBehaviour
    {
        public UILabel TitleLabel;
        public UILabel MessageLabel;
        public UILabel OkButtonLabel;
        public UILabel CancelButtonLabel;
        public GameObject OkButton;
        public GameObject CancelButton;
        public UIWidget Background;

        /// <summary>With one button only OK is shown.</summary>
        public void SetButtonsCount(int count)
        {
            // A count above 1 shows Cancel, and 1, 0 or less hides it; OK is never touched here.
            CancelButton.SetActive(count > 1);
        }

        public int Depth
        {
            // This is write-only, and only the background widget takes the value.
            set { Background.depth = value; }
        }

        public void SetTitle(string title) { TitleLabel.text = title; }
        public void SetMessage(string message) { MessageLabel.text = message; }
        public void SetOkButtonLable(string text) { OkButtonLabel.text = text; }
        public void SetCancelButtonLable(string text) { CancelButtonLabel.text = text; }
    }
}
