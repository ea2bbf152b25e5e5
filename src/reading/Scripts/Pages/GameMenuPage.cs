/*
 * Sets up the game menu on each visit. It stops leftover sounds, turns background music loud, and
 * scales and positions the game-button block from the screen aspect ratio. The garage button is
 * shown once the garage has contents or rewards were reset. The first time it appears, it pulses
 * and the button block slides up to make room. After checkmarks are redrawn, a coroutine waits two
 * seconds and points a tap hint at the first game without a checkmark.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.HandHint.Tap;
using reading.Scripts.Models.Rewards;
using UnityEngine;

namespace reading.Scripts.Pages
{
	public class GameMenuPage: RewardablePageBase
	{
		public GameObject GameButtonsBlock;
		public GameButton[] GameButtons;
		public GameObject GarageButton;
		public TapHandHint TapHandHint;

		protected override void Awake()
		{
			SetButtonsScaleCoefficient();
			base.Awake();
		}

		private void SetButtonsScaleCoefficient()
		{
			var portraitLandscapeRatio = 4.0/3.0;
			var landscapeWideScreenRatio = 17.0/9.0;

			var portraitScaleCoefficient = 1.0;
			var landscapeWidescreenScaleCoefficient = 0.78;

			// Linear fit through two points: aspect 4/3 gives scale 1.0 and aspect 17/9 gives
			// 0.78. For 16/9, k ≈ -0.396 and b ≈ 1.528, so scale ≈ 0.824. Aspects outside that
			// range extrapolate, because the result is not clamped.
			var coefficientK = (landscapeWidescreenScaleCoefficient - portraitScaleCoefficient)/(landscapeWideScreenRatio - portraitLandscapeRatio);
			var coefficientB = portraitScaleCoefficient - coefficientK*portraitLandscapeRatio;

			var autoScaleCoefficient = coefficientK*Camera.main.aspect + coefficientB;

			GameButtonsBlock.transform.localScale = (float)autoScaleCoefficient*Vector3.one;
		}

		public override void OnNavigatedTo(object args)
		{
			Application.MediaPlayer.StopAllSounds();
			Application.MediaPlayer.StopAllSoundEffects();
			Application.MediaPlayer.Clear();

			Application.MediaPlayer.PlayBackgroundMusicIfEnabled();
			Application.MediaPlayer.MakeBackgroundMusicLoud();

			MakeNavigationButtonColorful();

			// If the garage button is already visible from an earlier visit, the block is moved to
			// the top; otherwise it sits centered at y = -80.
			if(GarageButton.activeSelf)
			{
				MoveButtonsTop(true);
			}
			else
			{
				MoveButtonsCenter();
			}

			base.OnNavigatedTo(args);
		}

		public override void OnNavigatedToCompleted()
		{
			MakeGarageButtonVisibleIfNeed();
			RedrawButtonsAndCheckmarks();
			StartCoroutine(PlayActivityHintHand());
			base.OnNavigatedToCompleted();

			EntryPointBase.Current.PromoNotifyManager.ShowPopUps();
		}

		private IEnumerator PlayActivityHintHand()
		{
			yield return new WaitForSeconds(2f);

			// Checkmarks were redrawn synchronously before this coroutine started. If every game
			// is checked, no hint is shown.
			var targetButton = GameButtons.FirstOrDefault(b => !b.Checkmark.activeSelf);
			if(targetButton == null)
			{
				yield break;
			}

			// The hand starts 0.2 units down-left of the button and moves onto it in 0.5 s, once.
			TapHandHint.Init(targetButton.gameObject.transform.position - new Vector3(0.2f, 0.2f),
			                 targetButton.gameObject.transform.position,
			                 TimeSpan.FromSeconds(0.5),
			                 playLooped: false);
			TapHandHint.Play();
		}

		private void MoveButtonsCenter()
		{
			GameButtonsBlock.transform.localPosition = new Vector3(GameButtonsBlock.transform.localPosition.x, -80);
		}

		private void MoveButtonsTop(bool animate)
		{
			var offset = GetButtonsContainerOffset();

			if(!animate)
			{
				GameButtonsBlock.transform.localPosition = new Vector3(GameButtonsBlock.transform.localPosition.x, offset);
			}
			else
			{
				var localPositionAnimation = new DoubleAnimation
				{
					From = GameButtonsBlock.transform.localPosition.y,
					To = offset,
					Duration = TimeSpan.FromSeconds(0.2),
					EasingFunction = new QuarticEase { EasingMode = EasingMode.EaseIn }
				};

				// Only the y coordinate is animated; x is re-read each tick and kept.
				localPositionAnimation.Tick += value => { GameButtonsBlock.transform.localPosition = new Vector3(GameButtonsBlock.transform.localPosition.x, (float)value); };

				// A new Storyboard component is added to the page object on each call.
				var storyboard = gameObject.AddComponent<Storyboard>();
				storyboard.Children.Add(localPositionAnimation);
				storyboard.Begin();
			}
		}

		private float GetButtonsContainerOffset()
		{
			var portraitLandscapeRatio = 4.0/3.0;
			var landscapeWideScreenRatio = 17.0/9.0;

			var portraitOffset = -30.0;
			var landscapeWidescreenOffset = 22;

			// Same two-point fit as the scale: aspect 4/3 gives -30 and 17/9 gives 22. For 16/9
			// that is -30 + 0.8 × 52 ≈ 11.6.
			var coefficientK = (portraitOffset - landscapeWidescreenOffset)/(portraitLandscapeRatio - landscapeWideScreenRatio);
			var coefficientB = portraitOffset - coefficientK*portraitLandscapeRatio;

			return (float)(coefficientK*Camera.main.aspect + coefficientB);
		}

		private void MakeGarageButtonVisibleIfNeed()
		{
			var oldVisibilityState = GarageButton.activeSelf;
			var newVisibilityState = !RewardsDataManager.Instance.IsGarageEmpty || Application.AppOptions.RewardsWasResetted;
			GarageButton.SetActive(newVisibilityState);

			// Pulses the button and slides the block up only when the button changes from hidden
			// to visible, not on every visit.
			if(!oldVisibilityState && GarageButton.activeSelf)
			{
				AnimateZoomInZoomOut(GarageButton.gameObject);
				MoveButtonsTop(true);
			}
		}

		private void RedrawButtonsAndCheckmarks()
		{
			foreach(var gameButton in GameButtons)
			{
				gameButton.DrawCheckmark();
			}
		}

		private void AnimateZoomInZoomOut(GameObject objectToAnimate)
		{
			// The button grows from scale 1 to 1.4 over 0.5 s and, with AutoReverse, returns to 1.
			var localScaleAnimation = new Vector3Animation
			{
				From = Vector3.one,
				To = new Vector3(1.4f, 1.4f, 1.4f),
				AutoReverse = true,
				Duration = TimeSpan.FromSeconds(0.5),
				EasingFunction = new QuarticEase { EasingMode = EasingMode.EaseIn }
			};

			localScaleAnimation.Tick += value => { objectToAnimate.transform.localScale = value; };

			var storyboard = gameObject.AddComponent<Storyboard>();
			storyboard.Children.Add(localScaleAnimation);
			storyboard.Begin();
		}
	}
}
