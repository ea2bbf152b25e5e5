/*
 * A mode-selection button. The static Current tracks the pressed button, so pressing another
 * button unpresses the old one and sets Mode.CurrentModeType. IsEnabled switches interaction and
 * applies a grayscale material when disabled. IsPressed shows or hides the white overlay.
 */
using NGUI.Scripts.Internal;
using UnityEngine;

namespace reading.Scripts.Models.LearnToBlend
{
	public class UIModeButton : PlayableMonoBehaviour
	{
		public UIWidget Widget;

		public GameObject WhiteSprite;

		public string StatePressedWhiteName { private get; set; }

		public ModeType ModeType;

		public Material GrayscaleMaterial;

		public void SetColorful(bool value)
		{
			// A null material restores the colorful look; otherwise the grayscale material is
			// applied.
			Widget.material = value ? null : GrayscaleMaterial;
			Widget.gameObject.SetActive(false);
			Widget.gameObject.SetActive(true);
		}

		private bool _isEnabled;
		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				_isEnabled = value;
				IsUserInteractionEnabled = value;
				SetColorful(_isEnabled);
			}
		}

		private bool _isPressed;
		public bool IsPressed
		{
			get
			{
				return _isPressed;
			}
			set
			{
				_isPressed = value;
				WhiteSprite.gameObject.SetActive(_isPressed);
			}
		}

		public static UIModeButton Current;

		public void OnButtonPress()
		{
			if (Current != null)
			{
				Current.IsPressed = false;
			}

			Current = this;
			Current.IsPressed = true;
			Mode.CurrentModeType = ModeType;
		}

		/// <summary>
		/// Disabling any button, not only the current one, unpresses the current button and clears
		/// the selection.
		/// </summary>
		private void OnDisable()
		{
			if (Current == null)
			{
				return;
			}

			Current.IsPressed = false;
			Current = null;
		}
	}
}
