/*
 * Runs a page-flip effect. SetTexture loads the next picture into the assistant texture, and the
 * animator runs while FlipCoefficient changes. Every frame, Update shifts the clip region of
 * ThingPanel by that coefficient. When the flip finishes, the assistant texture becomes the main
 * picture and the coefficient goes back to zero.
 */
using System;
using static Assets.CyneTec.Unity3D.Application.EntryPointBase;
using UnityEngine;
using NGUI.Scripts.UI;

namespace reading.Scripts.Models.MakeWords {
	/// <summary>
	/// Update also runs in the editor, so the clip region follows FlipCoefficient while the scene
	/// is being edited.
	/// </summary>
	[ExecuteInEditMode]
	public class Canvas : MonoBehaviour {
		private Animator _animator;
		public GameObject Sheet;
		[Range(0, 1)]
		public float FlipCoefficient;
		public UIPanel ThingPanel;
		public UIPanel ThingPanelAssistant;
		public UITexture ThingPicture;
		public UITexture ThingPictureAssistant;

		private NGUI.Scripts.Internal.UIWidget _widget;

		void Awake () {
			_animator = GetComponent <Animator> ();
			_widget = GetComponent <NGUI.Scripts.Internal.UIWidget>();
			Sheet.transform.localScale = Vector3.one;
		}

		public void StartFlipping() {
			_animator.SetBool("StartFlip", true);
		}

		public void OnFlippingFinished() {
			_animator.SetBool ("StartFlip", false);
			// The picture loaded by SetTexture only becomes the main picture here, once the flip
			// is over.
			ThingPicture.mainTexture = ThingPictureAssistant.mainTexture;
			FlipCoefficient = 0;
			Resources.UnloadUnusedAssets ();
		}

		public void SetTexture(string textureName, bool firstTime) {
			// The previous assistant texture is released before it is replaced. With firstTime
			// true, the new texture is shown at once without a flip.
			ResourcesLoader.Unload(ThingPictureAssistant.mainTexture);
			ThingPictureAssistant.mainTexture = ResourcesLoader.Load<Texture>(textureName);
			if (firstTime) {
				ThingPicture.mainTexture = ThingPictureAssistant.mainTexture;
			}
		}

		public void Unload() {
		    if (ThingPictureAssistant.mainTexture != null) {
                ResourcesLoader.Unload(ThingPictureAssistant.mainTexture);
		    }
		}

		void Update () {
			AdjustFlipping ();
		}

		private void AdjustFlipping () {
			var region = ThingPanel.baseClipRegion;
			// Example: a widget 400 high with FlipCoefficient 0.5 puts the clip region at y = 100,
			// and a coefficient of 0 puts it back at 0.
			region.y = _widget.height * FlipCoefficient * 0.5f;
			ThingPanel.baseClipRegion = region;
		}

		public void PlaySound() {
			Application.MediaPlayer.PlaySoundEffect ("act3/paper page");
		}

		public void SetTouchDetection (bool value) {
			ThingPicture.GetComponent<BoxCollider> ().enabled = ThingPictureAssistant.GetComponent<BoxCollider> ().enabled = value;
		}
	}
}
