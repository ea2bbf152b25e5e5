/*
 * Runs a two-stage skating-animal reading task: the player picks the current animal's corner on a
 * heads layout, then again on a helmets layout, and the animal then skates away. Each stage shows
 * the correct animal and three random others, and a correct tap fades the corners out before the
 * next stage. A completed task adds to the passed-level count, tries to give a reward, and leads
 * to the next shuffled animal or the achievement. A repeating tap-hand hint points at the correct
 * corner; on the first heads stage of a visit a timed hint also taps the first letter, and any
 * touch stops it.
 */
using System;
using System.Linq;
using Assets.CyneTec.Unity3D.HandHint.Tap;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using UnityEngine;
using reading.Scripts.Models.TryReading;
using reading.Scripts.Models;
using System.Collections.Generic;

namespace reading.Scripts.Pages
{
	public class TryReadingPage : RewardablePageBase
	{
		public HeadsLayout HeadsLayout;
		public HelmetsLayout HelmetsLayout;
		public TapHandHint TapHandHint;
		private RepeatHint _repeatCornerHint;
		private Assets.CyneTec.Unity3D.Timer.DispatcherTimer _hintTapLetterTimer;
		private bool _playIntro = true;
		private SkateAnimal _currentAnimal;
		private SkateAnimal[] _currentTaskAnimals;
		private int _currentTaskIndex;
		private bool _isFirstHeadsRun;
		private bool _isFirstHelmetsRun;
		private INativePlugin _nativePlugin;
		private List<SkateAnimal> _tasksAnimals;
		private int _tasksCount;

		protected override void Awake()
		{
			_hintTapLetterTimer = gameObject.AddComponent<Assets.CyneTec.Unity3D.Timer.DispatcherTimer>();
			// A copy, so shuffling never reorders the shared ListWords.Animals list.
			_tasksAnimals = new List<SkateAnimal>(ListWords.Animals);
			_tasksCount = _tasksAnimals.Count;
			GetPassedLevelsCount = () => Application.AppOptions.TryReading_PassedLevelsCountToReward;
			SavePassedLevelsCount = 
				(passedLevels) => Application.AppOptions.TryReading_PassedLevelsCountToReward = passedLevels;
			base.Awake();
		}

		protected override void Start()
		{
			_nativePlugin = new NativePluginFactory().GetNativePlugin();
			HeadsLayout.CornersManager.OnClickedCorner += (sender, args) => 
			{
				// A correct corner fades the corners and moves on to the helmets stage. A wrong
				// one plays a sound, vibrates and restarts the corner hint with an 8 s delay.
				if (((UICornerAnswer)sender).Animal == _currentAnimal)
                {
                    FadeOutCorners(HeadsLayout, ShowHelmetsActivity);
                }
                else
                {
                    Application.MediaPlayer.PlayIncorrectSound();
					_nativePlugin.Vibrate(300);
					StartRepeatCornerHint(HeadsLayout, TimeSpan.FromSeconds(8));
                }
            };
			HelmetsLayout.CornersManager.OnClickedCorner += (sender, args) =>
			{
				if (((UICornerAnswer) sender).Animal == _currentAnimal)
				{
                    FadeOutCorners(HelmetsLayout, ShowGoAwayActivity);
                }
				else
				{
                    Application.MediaPlayer.PlayIncorrectSound();
					_nativePlugin.Vibrate(300);
					StartRepeatCornerHint(HelmetsLayout, TimeSpan.FromSeconds(8));
                }
			};
			base.Start();
		}

		protected override void Update()
		{
			// Any touch or mouse press cancels the pending tap-letter hint timer. A hand animation
			// already playing is left as it is.
			if (Input.touches.Length > 0 || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
			{
				StopLettersHint();
			}
			base.Update();
		}

		public override void OnNavigatedTo(object arg)
		{
			FlurryAgent.Instance.logEvent("Started activity #2");

			InitGame();
			ShowNextTask();
			Application.MediaPlayer.PlayBackgroundMusicIfEnabled();
			Application.MediaPlayer.MakeBackgroundMusicQuiet();
			base.OnNavigatedTo(arg);			
		}

		public override void OnNavigatedToCompleted()
		{
			if (_playIntro)
			{
				// Repeats on each visit until the intro has once been heard to completion, because
				// the flag is cleared only in the completion callback.
				Application.MediaPlayer.DeferredSoundPlay("act2/phrase_skate_1", 500, () => { _playIntro = false; }, true);
			}
			base.OnNavigatedToCompleted();
		}

		public override void OnNavigatedFrom()
		{
			base.OnNavigatedFrom();
			Application.MediaPlayer.StopAllSounds();
			Application.MediaPlayer.StopAllSoundEffects();
			Application.MediaPlayer.Clear();
			HelmetsLayout.CancelAnimations();
			HeadsLayout.CancelAnimations();
			// Letter textures are unloaded on leaving to free memory.
			for (var i = 0; i < HeadsLayout.Letters.Length; i++)
	        {
				HeadsLayout.Letters[i].UnloadTextures();
	        }
		}

		private void ShowNextTask()
		{
			MakeNavigationButtonColorful();
			// The index goes up before use: InitGame leaves it at -1, so the first task shown is
			// index 0. Passing the end reshuffles the list and starts again at index 0.
			_currentTaskIndex++;
			if (_currentTaskIndex >= _tasksCount)
			{
				RestartGame();
			}
			// With 10 animals, the call after index 9 moves to 10, reshuffles, and shows index 0.
			_currentAnimal = _tasksAnimals[_currentTaskIndex];
			HelmetsLayout.SetSkateOnPlace();
			BlockAllTouches(false);
			ShowHeadsActivity();
		}

		private void ShowHeadsActivity()
		{
			// Four animals are drawn, so the distractors differ from those on the helmets stage.
			_currentTaskAnimals = GetCurrentAnimals(_currentAnimal);
			HeadsLayout.Animal = _currentAnimal;
			HeadsLayout.gameObject.SetActive(true);
			HeadsLayout.ShowLayout();
			HeadsLayout.SetCorners(_currentTaskAnimals);
			HelmetsLayout.gameObject.SetActive(false);
			HelmetsLayout.SetSkateOnPlace();
			// Only on the first task of a visit the tap-letter hint is scheduled at 10 s and the
			// corner hint waits 17 s, leaving room for the letter hint first.
			if (_isFirstHeadsRun)
			{
				_isFirstHeadsRun = false;
				StartTapLetterHint(TimeSpan.FromSeconds(10));
				StartRepeatCornerHint(HeadsLayout, TimeSpan.FromSeconds(17));
			}
			else
			{
				StartRepeatCornerHint(HeadsLayout, TimeSpan.FromSeconds(8));
			}
		}

		private void StartRepeatCornerHint(TryReadingLayout layout, TimeSpan firstDelay)
		{
			StopRepeatCornerHint();
			// Captured once, so each hint taps the corner that was correct when the repeater was
			// made. For example, a corner at (1, 0.5) is tapped from (0.6, 0.3).
			var correctCorner = layout.CornersManager.GetCorrectCornerCoordinates(_currentAnimal);
			// The per-call delay is the wait before the first hint and after the third, and the
			// first three hints are 8 s apart. The hand taps from a point 40% closer to the origin
			// than the correct corner.
			_repeatCornerHint = new RepeatHint(gameObject,
											   timeInterval: firstDelay, 
											   firstIntervalValue: TimeSpan.FromSeconds(8), 
											   firstPlayCount: 3,
											   hintAction: () =>
												{
													StopLettersHint();
													TapHandHint.Init(correctCorner.position - new Vector3(correctCorner.position.x * .4f, correctCorner.position.y * .4f), correctCorner.position, TimeSpan.FromSeconds(1), toFadeOut: false);
													TapHandHint.Play();
													return TimeSpan.FromSeconds(1.5);
												});
			_repeatCornerHint.Start();
		}

		private void StopRepeatCornerHint()
		{
			if (_repeatCornerHint != null)
				_repeatCornerHint.Stop();
			TapHandHint.Stop();
		}

		private void ShowHelmetsActivity()
		{
			_currentTaskAnimals = GetCurrentAnimals(_currentAnimal);
			HeadsLayout.gameObject.SetActive(false);
			HelmetsLayout.gameObject.SetActive(true);
			// Corners are switched off and re-laid out while the skate enters. The layout is shown
			// only when the entry animation completes.
			HelmetsLayout.CornersManager.SetCornersActive(false);
			HelmetsLayout.SetCorners(_currentTaskAnimals);
			HelmetsLayout.ShowOnSkate(_currentAnimal);
			HelmetsLayout.AnimateOnSkateEnter(() =>
			{
				HelmetsLayout.ShowLayout();
			});
			Application.MediaPlayer.DeferredSoundPlay(_currentAnimal.GetSoundName(), 200, true);
			if (_isFirstHelmetsRun)
			{
				_isFirstHelmetsRun = false;
				// The extra instruction plays only on the first helmets stage of a visit.
				Application.MediaPlayer.DeferredSoundPlay("act2/phrase_skate_3", 1500, false);
			}
			StartRepeatCornerHint(HelmetsLayout, TimeSpan.FromSeconds(9));
		}

		private void ShowGoAwayActivity()
		{
			// Counts the level before the skate leaves, so NeedShowAchivement already reflects
			// this task when FinalizeTask runs at the end of the animation.
			IncreasePassedLevelCount();
			TryGiveRewardPiece();
			if (NeedShowAchivement)
			{
				MakeNavigationButtonGray();
			}
			Application.MediaPlayer.DeferredSoundPlay(_currentAnimal.GetInHelmetSoundName(), 200, true);
			HelmetsLayout.ShowOnSkateInHelmet(_currentAnimal);
			AnimateUpdateProgressBar(null, TimeSpan.FromSeconds(2));
			HelmetsLayout.AnimateOnSkateMoveAway(FinalizeTask);
			HelmetsLayout.CornersManager.SetCornersActive(false);
			BlockAllTouches(true);
		}

		private void FinalizeTask()
		{			
			if (NeedShowAchivement)
			{
				ShowAchievement();			
			}
			else
			{				
				ShowNextTask();
			}
		}

		/// <summary>
		/// Stops both hints and all sounds and blocks touches for the 700 ms fade. Touches are
		/// unblocked before onComplete switches the layout.
		/// </summary>
		private void FadeOutCorners(TryReadingLayout layout, Action onComplete)
		{
			StopLettersHint();
			StopRepeatCornerHint();
			Application.MediaPlayer.StopAllSounds();						
            BlockAllTouches(true);
            layout.CornersManager.AnimateAlphaCorners(from: 1,
                                                          to: 0,
                                                          durationMsec: 700,
                                                          onCompleteAction: () =>  
			   {
				   BlockAllTouches(false);
				   if (onComplete != null)
				   {
					   onComplete();
				   }
			   });                      
		}

		/// <summary>
		/// Acts only on the active layout, heads first; if neither is active nothing changes.
		/// Passing true blocks, so the layout's touch status is set to false.
		/// </summary>
		private void BlockAllTouches(bool value)
		{
			if (HeadsLayout.gameObject.activeInHierarchy)
	        {
				HeadsLayout.SetTouchStatus(!value);
	        }
			else if (HelmetsLayout.gameObject.activeInHierarchy)
	        {
				HelmetsLayout.SetTouchStatus(!value);
	        }
		}

		private SkateAnimal[] GetCurrentAnimals(SkateAnimal currentAnimal)
		{
			// Needs at least four animals in total. Only the first instance of the current animal
			// is removed, three others are taken after a shuffle, and the final shuffle puts the
			// correct answer at a random position.
			var animals = new List<SkateAnimal>(_tasksAnimals);
			animals.Remove(currentAnimal);			
			animals.Shuffle();
			IList<SkateAnimal> currentTaskAnimals = new List<SkateAnimal>
			{
				currentAnimal,
				animals[0],
				animals[1],
				animals[2]
			};
			currentTaskAnimals.Shuffle();
			return currentTaskAnimals.ToArray();
		}

		private void InitGame()
		{
			_isFirstHeadsRun = _isFirstHelmetsRun = true;			
			RestartGame();
			// RestartGame sets the index to 0; it is lowered to -1 so the first ShowNextTask lands
			// on 0.
			_currentTaskIndex = -1;
		}

		private void RestartGame()
		{
			_tasksAnimals.Shuffle();			
			_currentTaskIndex = 0;
		}

		private void StartTapLetterHint(TimeSpan delay)
		{
			// A fresh timer each call, so the handler of an earlier call never ticks again.
			Destroy(_hintTapLetterTimer);
			_hintTapLetterTimer = gameObject.AddComponent<Assets.CyneTec.Unity3D.Timer.DispatcherTimer>();
			_hintTapLetterTimer.Interval = delay;
			_hintTapLetterTimer.Tick += (sender, args) =>
			{
				// Taps the first heads letter, starting from an offset of (0.2, -0.2) from it, and
				// plays the spoken hint.
				TapHandHint.Init(HeadsLayout.Letters[0].transform.position + new Vector3(0.2f, -0.2f), HeadsLayout.Letters[0].transform.position, TimeSpan.FromSeconds(1), toFadeOut: false);
				TapHandHint.Play();
				Application.MediaPlayer.PlaySound("act2/act2_hintTapLetters");
			};
			_hintTapLetterTimer.Begin();
		}

		private void StopLettersHint()
		{
			if (_hintTapLetterTimer != null)
				_hintTapLetterTimer.Stop();
		}
	}
}
