/*
 * Runs a rocket-building word game: the player drags prefix letters from a panel onto rocket parts
 * whose words they complete, then drags the parts to assemble the rocket. Rocket events drive each
 * round: when all letters are placed the task is scored and the assemble hint starts; a complete
 * build blasts off and leads to the next round or an achievement; a crumble replays the same
 * round. Two repeating hand hints share one HintHand. The static EnableTouches flags on
 * DraggableLetter and RocketPart are switched off during animations and delays and switched back
 * on afterwards.
 */
using System;
using System.Linq;
using Assets.CyneTec.Unity3D.HandHint.Drag;
using NGUI.Scripts.Internal;
using UnityEngine;
using reading.Scripts.Models.Rocket;
using System.Collections.Generic;

namespace reading.Scripts.Pages
{
	/// <summary>
	/// Page for the rocket activity; its passed-level count is stored in its own app option so it
	/// rewards separately from other pages.
	/// </summary>
	public class RocketPage : RewardablePageBase
	{
		public UIWidget Background;
		public Rocket Rocket;
		public DragHandHint HintHand;
		public DraggableLetter[] ConstructorsPanelLetters;
		/// <summary>
		/// Supplies the prefix and suffix lists, the valid pairs and the current rocket model;
		/// NewRoundTask advances it to a new round.
		/// </summary>
		private RocketDataManager _dataSource;
		private int _solvedRoundInSetCount;
		private RepeatHint _repeatLettersHintHand;
		/// <summary>
		/// Letter the hint hand is currently carrying, or null. A real drag of another letter sends
		/// it back to the panel.
		/// </summary>
		private DraggableLetter _tutorialLetter;
		private RepeatHint _repeatAssembleHintHand;
		/// <summary>
		/// Part the assemble hint hand is currently carrying, or null.
		/// </summary>
		private RocketPart _tutorialPart;

		protected override void Awake()
		{
			_dataSource = new RocketDataManager();
			// Once every letter is on a part, the task is scored and the assemble hint is set up.
			// The letters hint is then stopped without returning a letter, since none is left out
			// on the hint.
			Rocket.LettersOnPlacesEvent += () =>
			{
				FinalizeTask();
				StopLettersHintHand(false);
			};
			Rocket.CompleteBuiltEvent += BlastOffAndShowAchievementIfNeed;
			Rocket.RocketCrumbledEvent += VoiceInformAndRestartAgain;
			// Stop both hints and block both kinds of touch so nothing is dragged while the rocket
			// falls apart; the crumble handler turns them back on after its delay.
			Rocket.StartCrumbleEvent += () =>
			{
				StopLettersHintHand();
				StopAssembleHintHand();
				RocketPart.EnableTouches = DraggableLetter.EnableTouches = false;
			};
			
			foreach (var letter in ConstructorsPanelLetters)
			{
				// If the player grabs a letter other than the one the hint is carrying, that
				// letter is sent home. The hint is stopped without returning, because the grabbed
				// letter may be the tutorial letter itself.
				letter.DragBegan += (sender, args) =>
				{
					if (sender as DraggableLetter != _tutorialLetter && _tutorialLetter != null)
						_tutorialLetter.ReturnToInitialPosition();
					StopLettersHintHand(false);
					StopVoiceInstruction();
				};
				letter.TouchEnded += CheckIfLetterAttached;
			}
			foreach (var rocketPart in Rocket.Parts)
			{
				// Grabbing a part that already holds its letter, while letters may still be
				// dragged, means letters still remain to place. The letters hint is therefore
				// restarted with a zero first interval. Any other grab is an assembly move, so the
				// assemble hint and its voice are stopped.
				rocketPart.DragBegan += (sender, args) =>
				{
					var part = sender as RocketPart;
					var isPartWithCorrectLetter = part.Status == RocketPartStatus.HasCorrectLetter || part.Status == RocketPartStatus.ReadyToAttachPrefix;
					if (isPartWithCorrectLetter && DraggableLetter.EnableTouches)
					{
						StopLettersHintHand();
						InitAndStartRepeatLettersHint(TimeSpan.Zero);
					}
					else
					{
						if (part != _tutorialPart && _tutorialPart != null)
							_tutorialPart.ReturnToInitialPosition(true);
						StopAssembleHintHand();
						Rocket.StopAssembleVoiceInstruction();
					}
				};
			}
			
			// Both delegates are assigned before base.Awake runs, so they are already set if the
			// base class reads them there.
			GetPassedLevelsCount = () => Application.AppOptions.Rocket_PassedLevelsCountToReward;
			SavePassedLevelsCount = (passedLevels) => Application.AppOptions.Rocket_PassedLevelsCountToReward = passedLevels;
			
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
			foreach (var letter in ConstructorsPanelLetters)
			{
				// Drag scaling follows the background's x scale; this runs after base.Start so the
				// background has its final scale.
				letter.ScaleCoeff = Background.transform.localScale.x;
			}
			foreach (var part in Rocket.Parts)
			{
				part.ScaleCoeff = Background.transform.localScale.x;
			}
		}

        private void StopVoiceInstruction()
        {
            Application.MediaPlayer.StopSoundsLine(SoundName.RocketIntroSoundLine.ToList());
            Application.MediaPlayer.StopSound("act6/act6_intro2");
        }

        private void StartNextRound()
		{
			// Unlike RestartThisRound, this asks the data source for a new task before the
			// elements are rebuilt.
			_dataSource.NewRoundTask();
			PrepareGameElementsForStartingRound();
            MakeNavigationButtonColorful();
		}

		private void RestartThisRound()
		{
			// Rebuilds the same task without calling NewRoundTask, so a crumbled rocket is retried
			// with the same words.
			PrepareGameElementsForStartingRound();
		}

		private bool MatchPrefixSuffix(string prefix, string suffix)
		{
			// True when some configured pair has exactly this prefix and suffix. The letter's text
			// is passed as prefix and the part's word as suffix.
			return _dataSource.SuffixPrefixPairs.Any(pair => suffix == pair.Suffix && prefix == pair.Prefix);
		}

		/// <summary>
		/// Runs on every touch end of a panel letter. It first restarts the letters hint with an 8
		/// s first interval, even for a null sender. A drop on a ready part with a matching pair
		/// hides the panel letter and attaches its text to the part. A drop on a wrong part plays
		/// the incorrect sound, and a drop away from any part plays nothing. In both failing cases
		/// letter touches stay off until the letter has flown back.
		/// </summary>
		private void CheckIfLetterAttached(object sender, EventArgs args)
		{
			InitAndStartRepeatLettersHint(TimeSpan.FromSeconds(8));

			var letter = sender as DraggableLetter;
			if (letter == null)
			{
				return;
			}

			var part = Rocket.GetRocketPartNearLetterDrop(letter.gameObject);
			if (part != null)
			{
				if (part.Status == RocketPartStatus.ReadyToAttachPrefix && MatchPrefixSuffix(letter.Letter, part.Word))
				{
					letter.gameObject.SetActive(false);
					Rocket.AttachLetterToRocketPart(part, letter.Letter);
					return;
				}
				Application.MediaPlayer.PlayIncorrectSound();
			}
			DraggableLetter.EnableTouches = false;
			letter.ReturnToInitialPosition(true, () => { DraggableLetter.EnableTouches = true;});
		}

		/// <summary>
		/// Called once all letters are attached. The assemble repeater is created fresh each time.
		/// Only the first time ever it starts with a 4 s first interval and sets the option; after
		/// that it uses its own schedule.
		/// </summary>
		private void FinalizeTask()
		{
			IncreasePassedLevelCount();
			TryGiveRewardPiece();
			if (NeedShowAchivement)
			{
                MakeNavigationButtonGray();
			}
			InitRepeatAssembleHintHand();
			if (!Application.AppOptions.RocketHandHintAssembleShowed)
			{
				Application.AppOptions.RocketHandHintAssembleShowed = true;
				_repeatAssembleHintHand.StartWithFirstInterval(TimeSpan.FromSeconds(4));
			}
			else
			{
				_repeatAssembleHintHand.Start();
			}
		}

		private void BlastOffAndShowAchievementIfNeed()
		{
			// Touches stay off for the 5 s of progress-bar and blast-off animation. They are
			// switched back on whether the next step is the achievement or a new round.
			RocketPart.EnableTouches = DraggableLetter.EnableTouches = false;
			AnimateUpdateProgressBar(Rocket.BlastOff, TimeSpan.FromSeconds(0.5));
			gameObject.PerformAfterDelay(() =>
			{
				if (NeedShowAchivement)
				{
					ShowAchievement();
				}
				else
				{
					StartNextRound();
				}
				RocketPart.EnableTouches = DraggableLetter.EnableTouches = true;
			}, TimeSpan.FromSeconds(5));
		}

		private void VoiceInformAndRestartAgain()
		{
			// During the 3.5 s wait nothing can be dragged; afterwards the round is rebuilt before
			// the retry voice plays.
			RocketPart.EnableTouches = DraggableLetter.EnableTouches = false;
			gameObject.PerformAfterDelay(() =>
			{
				RestartThisRound();
				Application.MediaPlayer.PlaySound("Unsuccess/try_again_4");
				RocketPart.EnableTouches = DraggableLetter.EnableTouches = true;
			}, TimeSpan.FromSeconds(3.5));
		}

		public override void OnNavigatedTo(object arg)
		{
			FlurryAgent.Instance.logEvent("Started activity #6");
			// Touches are re-enabled here because they may have been left off when the page was
			// last left mid-animation.
			DraggableLetter.EnableTouches = RocketPart.EnableTouches = true;
			StartNextRound();
			Application.MediaPlayer.PlayBackgroundMusicIfEnabled();
			Application.MediaPlayer.MakeBackgroundMusicQuiet();
			base.OnNavigatedTo(arg);
		}

		public override void OnNavigatedToCompleted()
		{
			PlayIntrouctionScene();
			base.OnNavigatedToCompleted();
		}

		public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            // Destroying the page's timer and storyboard components keeps delayed actions attached
            // to this GameObject from firing after the page is left.
            Rocket.StopCrashTiming();
            CancelAllAnimations();
            Application.MediaPlayer.StopAllSounds();
            Application.MediaPlayer.StopAllSoundEffects();
            Application.MediaPlayer.Clear();
		}

		private void PlayIntrouctionScene()
		{
			// After the first visit only the short intro plays. The letters hint's first interval
			// is 8 s plus the whole-seconds part of that sound's length; a 3 s sound gives 11 s.
			// On the first visit the full intro line plays, and touches are enabled and the option
			// set only once it finishes.
			if (Application.AppOptions.RocketIntroVoicePlayed)
			{
				Application.MediaPlayer.DeferredSoundPlay("act6/act6_intro2", 1000);
				InitAndStartRepeatLettersHint(TimeSpan.FromSeconds(8 + Application.MediaPlayer.GetSoundDuration("act6/act6_intro2").Seconds));
			}
			else
			{
				Application.MediaPlayer.PlaySoundsLine(TimeSpan.FromSeconds(1), () =>
				{
					DraggableLetter.EnableTouches = RocketPart.EnableTouches = true;
					Application.AppOptions.RocketIntroVoicePlayed = true;
				}, SoundName.RocketIntroSoundLine);
				if (!Application.AppOptions.RocketHandHintLetterShowedFirstTime)
				{
					InitAndStartRepeatLettersHint(TimeSpan.FromSeconds(4), () => Application.AppOptions.RocketHandHintLetterShowedFirstTime = true);
				}
			}
		}

		private void PrepareGameElementsForStartingRound()
		{
			// The panel is filled from shuffled prefixes and the rocket from shuffled suffixes, so
			// a restarted round also gets a new order.
			InitLettersPanel(_dataSource.GetShuffledPrefixes().ToList());
			ReturnAllLettersOnPlace();
			Rocket.InitWithWordsData(_dataSource.GetShuffledSuffixes().ToList());
			Rocket.TuneRocketWithModel(_dataSource.CurrentModel);
			Rocket.transform.localPosition = Vector3.zero;
			Rocket.TimeBar.InitTimer();
		}

		private void ReturnAllLettersOnPlace()
		{
			foreach (var letter in ConstructorsPanelLetters)
			{
				letter.gameObject.SetActive(true);
				letter.ReturnToInitialPosition();
			}
		}

		/// <summary>
		/// Assumes the list has at least as many prefixes as panel letters; extra prefixes are
		/// ignored.
		/// </summary>
		private void InitLettersPanel(List<string> prefixes)
		{
			for (var i = 0; i < ConstructorsPanelLetters.Length; i++)
			{
				ConstructorsPanelLetters[i].Letter = prefixes[i];
			}
		}

		private void CancelAllAnimations()
		{
			var timers = gameObject.GetComponents<Assets.CyneTec.Unity3D.Timer.DispatcherTimer>();
			var animations = gameObject.GetComponents<Assets.CyneTec.Unity3D.Animations.Storyboard>();
			foreach (var timer in timers)
			{
				Destroy(timer);
			}
			foreach (var animation in animations)
			{
				Destroy(animation);
			}
			StopLettersHintHand();
			StopAssembleHintHand();
		}

		#region Letters Hints

		/// <summary>
		/// Picks the first panel letter still active, since attached letters are hidden, and the
		/// first part whose word pairs with it. First throws if either is missing. The hand drags
		/// the letter 70% of the way to the part: a letter at (0,0) and a part at (10,0) give a
		/// target of (7,0). Letting go returns the letter; a plain stop only forgets it.
		/// </summary>
		private void InitAndShowLettersHintHand()
		{
			_tutorialLetter = ConstructorsPanelLetters.First(l => l.gameObject.activeSelf);
			var fromPosition = _tutorialLetter.gameObject.transform.position;
			var matchingPart = Rocket.Parts.First(part => MatchPrefixSuffix(_tutorialLetter.Letter, part.Word));
			var targetPosition = _tutorialLetter.gameObject.transform.position + (matchingPart.transform.position - _tutorialLetter.gameObject.transform.position)*0.7f;
			HintHand.Stopped = () =>
			{
				_tutorialLetter = null;
			};
			HintHand.Unpressed = () =>
			{
				_tutorialLetter.ReturnToInitialPosition();
				_tutorialLetter = null;
			};
			DraggableLetter.EnableTouches = true;
			Application.AppOptions.RocketHandHintLetterShowedFirstTime = true;
			_tutorialLetter.BringDepthDrag();
			HintHand.Init(fromPosition, targetPosition, TimeSpan.FromSeconds(2.5), _tutorialLetter.transform);
			HintHand.Play();
		}

		private void InitAndStartRepeatLettersHint(TimeSpan firstInterval, Action callback = null)
		{
			// Hints repeat every 14 s; the first three use the short interval and each shows for 5
			// s. An earlier repeater in the field is stopped before it is replaced.
			if (_repeatLettersHintHand != null)
				_repeatLettersHintHand.Stop();
			_repeatLettersHintHand = new RepeatHint(gameObject, timeInterval: TimeSpan.FromSeconds(14),
				firstIntervalValue: TimeSpan.FromSeconds(8), firstPlayCount: 3, hintAction: () =>
				{
					InitAndShowLettersHintHand();
					// The optional callback runs after every shown hint, not just the first.
					if (callback != null) callback();
					return TimeSpan.FromSeconds(5);
				});
			_repeatLettersHintHand.StartWithFirstInterval(firstInterval);
		}

		/// <summary>
		/// HintHand is shared, so this also halts any assemble hint the hand is playing. Pass false
		/// when the player's own drag has taken over the tutorial letter.
		/// </summary>
		private void StopLettersHintHand(bool returnTutorialLetter = true)
		{
			if (returnTutorialLetter && _tutorialLetter != null)
				_tutorialLetter.ReturnToInitialPosition();
			HintHand.Stop();
			if (_repeatLettersHintHand != null)
				_repeatLettersHintHand.Stop();
		}

		#endregion

		#region Assemble Hints

		/// <summary>
		/// Always demonstrates the part with SequenceId 0, moving it 75% of the way toward the
		/// first place slot; letting go animates it back.
		/// </summary>
		private void InitAndShowAssembleHintHand()
		{
			_tutorialPart = Rocket.Parts.First(part => part.SequenceId == 0);
			var fromPosition = _tutorialPart.gameObject.transform.position;
			var targetPosition = _tutorialPart.gameObject.transform.position + (Rocket.PlacesParts[0].transform.position - _tutorialPart.gameObject.transform.position) * 0.75f;
			HintHand.Stopped = () =>
			{
				_tutorialPart = null;
			};
			HintHand.Unpressed = () =>
			{
				_tutorialPart.ReturnToInitialPosition(true);
				_tutorialPart = null;
			};
			RocketPart.EnableTouches = true;
			_tutorialPart.BringDepthDrag();
			HintHand.Init(fromPosition, targetPosition, TimeSpan.FromSeconds(2.5), _tutorialPart.transform,
				relativeFromPosition: TimeSpan.Zero, actionOffset: new Vector2(0, 0.15f), toFadeOut: false);
			HintHand.Play();
		}

		private void InitRepeatAssembleHintHand()
		{
			// Created but not started here; FinalizeTask decides how it starts.
			_repeatAssembleHintHand = new RepeatHint(gameObject, timeInterval: TimeSpan.FromSeconds(10),
				firstIntervalValue: TimeSpan.FromSeconds(10), firstPlayCount: 3, hintAction: () =>
				{
					InitAndShowAssembleHintHand();
					return TimeSpan.FromSeconds(4);
				});
		}

		/// <summary>
		/// Forgets the tutorial part without moving it back.
		/// </summary>
		private void StopAssembleHintHand()
		{
			HintHand.Stop();
			_tutorialPart = null;
			if (_repeatAssembleHintHand != null)
				_repeatAssembleHintHand.Stop();
		}		

		#endregion
	}
}
