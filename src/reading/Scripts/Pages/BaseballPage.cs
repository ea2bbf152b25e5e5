/*
 * Runs the baseball word-finding game: a word task is generated, its word is voiced, and balls
 * carrying candidate words are pushed one at a time. Each ball reports a hit or leaving the field,
 * and those handlers decide what happens next. A hit on the right word scores a level, generates
 * the next task and cheers before the next word is voiced; a wrong hit replays a reminder and
 * pushes another ball. _playNewRoundOnEnter ties the navigation hooks together: while it is set,
 * entering the page starts a fresh task with Tommy's walk-in and intro.
 */
using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Timer;
using reading.Scripts.Models.Baseball;
using UnityEngine;

namespace reading.Scripts.Pages
{
	public class BaseballPage : RewardablePageBase
	{
		public Models.Baseball.BallsGenerator BallsGenerator;
		public BaseballTommy Tommy;
		public NGUI.Scripts.UI.UILabel ScoreboardLabel;
		public Assets.CyneTec.Unity3D.HandHint.Tap.TapHandHint HandHint;

		/// <summary>
		/// Cleared on the first hit of any ball and never set again, so the tap hint only guides
		/// the player until the first hit.
		/// </summary>
		private bool _playHandHint = true;
		/// <summary>
		/// Starts true so the first entry runs the full intro. NextStep sets it again when an
		/// achievement is due, so the next entry starts a new round.
		/// </summary>
		private bool _playNewRoundOnEnter = true;
		/// <summary>
		/// Static, so the rotation through intro phrases continues across page instances and
		/// visits.
		/// </summary>
		private static int _voiceToFindIndex = 0;

		private BaseballDataManager _dataSource;

		public override void OnNavigatedTo(object arg)
		{
			base.OnNavigatedTo(arg);
			FlurryAgent.Instance.logEvent("Started activity #4");
			MakeNavigationButtonColorful();

			if(_playNewRoundOnEnter)
			{
				_dataSource.GenerateWordTask();
			}

			Application.MediaPlayer.PlayBackgroundMusicIfEnabled();
			Application.MediaPlayer.MakeBackgroundMusicQuiet();

			// Sets the scoreboard font size to the label's own height.
			ScoreboardLabel.fontSize = ScoreboardLabel.height;
			ScoreboardLabel.text = PassedLevelsCount.ToString();
		}

		public override void OnNavigatedToCompleted()
		{
			if(_playNewRoundOnEnter)
			{
				// First-round path: Tommy walks to his game position over 2.5 s and then blinks.
				// The intro sound is deferred by 1000 and plays in parallel with the walk. After
				// it, the word is voiced and the first ball is pushed.
				Tommy.SetToInitPlace();

				var endPoint = new Vector2(Tommy.TommyGameLocalPositionX, Tommy.gameObject.transform.localPosition.y);
				Tommy.AnimateGoToPoint(endPoint, TimeSpan.FromSeconds(2.5), () =>
				{
					Tommy.StartBlink();
				});

				Application.MediaPlayer.DeferredSoundPlay("act4/act4_intro1", 1000, () =>
				{
					VoiceIntroductionToFind(TimeSpan.FromSeconds(0.5), () =>
					{
						_playNewRoundOnEnter = false;
						Tommy.RotateToField();
						PushBall();
					});
				});
				return;
			}
			else
			{
				// Returning path: the task is kept, so only the word is re-announced with no delay
				// before play resumes.
				Tommy.StartBlink();
				VoiceIntroductionToFind(TimeSpan.Zero, () =>
				{
					Tommy.RotateToField();
					PushBall();
				});
			}

			base.OnNavigatedToCompleted();
		}

		public override void OnNavigatedFrom()
		{
			base.OnNavigatedFrom();

			Tommy.CancelAllAnimations();
			BallsGenerator.RemoveAllBalls();

			Application.MediaPlayer.StopAllSounds();
			Application.MediaPlayer.StopAllSoundEffects();
			Application.MediaPlayer.Clear();

			// Every DispatcherTimer component attached to this page's game object is destroyed
			// when the page is left.
			var dispatcherTimers = GetComponents<DispatcherTimer>();
			foreach(var dispatcherTimer in dispatcherTimers)
			{
				Destroy(dispatcherTimer);
			}
		}

		public override void OnNavigatedFromCompleted()
		{
			if(_playNewRoundOnEnter)
			{
				// Puts Tommy back at his start point so the next entry's walk-in begins there.
				Tommy.SetToInitPlace();
			}

			base.OnNavigatedFromCompleted();
		}

		protected override void Awake()
		{
			// The passed-level delegates read and write the baseball-specific option and are
			// assigned before base.Awake runs.
			_dataSource = new BaseballDataManager();

			GetPassedLevelsCount = () => { return Application.AppOptions.Baseball_PassedLevelsCountToReward; };
			SavePassedLevelsCount = (passedLevels) => Application.AppOptions.Baseball_PassedLevelsCountToReward = passedLevels;

			base.Awake();
		}

		private void OnBallOut()
		{
			PushBall();
		}

		private void OnBallHit(Ball2D ball)
		{
			_playHandHint = false;

			if(ball.Word.Equals(_dataSource.RightWord))
			{
				Tommy.BeatBall(ball, false);
				Tommy.RotateToUsAndBlink(Tommy.Smile);

				IncreasePassedLevelCount();
				TryGiveRewardPiece();

				if(NeedShowAchivement)
				{
					MakeNavigationButtonGray();
				}

				ScoreboardLabel.text = PassedLevelsCount.ToString();
				// The next task is generated before NextStep runs, so the next announcement voices
				// the new word.
				_dataSource.GenerateWordTask();

				PlayCheering(() => AnimateUpdateProgressBar(NextStep, TimeSpan.Zero));
			}
			else
			{
				// The true argument is the only difference from the right-word call to BeatBall.
				// After the incorrect sound, a reminder with the same word follows 1.6 s later,
				// and then another ball is pushed.
				Tommy.BeatBall(ball, true);
				Application.MediaPlayer.PlayIncorrectSound();
				VoiceReminderToFind(TimeSpan.FromSeconds(1.6), PushBall);
			}
		}

		private void PushBall()
		{
			var ball = BallsGenerator.PushBall(_dataSource.GetWord());

			// The hand hint points only at balls that carry the right word.
			if(_playHandHint && ball.Word.Equals(_dataSource.RightWord))
			{
				HandHint.Play();
			}

			ball.HitEvent += OnBallHit;
			ball.OutEvent += OnBallOut;
		}

		private void NextStep()
		{
			if(NeedShowAchivement)
			{
				_playNewRoundOnEnter = true;
				Application.MediaPlayer.PlaySound("act4/act4_intro_finish_round", () => ShowAchievement());
			}
			else
			{
				VoiceIntroductionToFind(TimeSpan.FromSeconds(1.0), () =>
				{
					PushBall();
					Tommy.RotateToField();
				});
			}
		}

		private void VoiceIntroductionToFind(TimeSpan delay, Action onComplete)
		{
			Debug.Log("Word To Find: " + _dataSource.RightWord);

			Application.MediaPlayer.PlaySoundsLine(delay, onComplete,
			                                       SoundName.BaseballIntroVoicesToFindSequence[_voiceToFindIndex],
			                                       "shared/act4_5_6_word_" + _dataSource.RightWord);

			// Advances cyclically. With three phrases, successive calls use indices 0, 1, 2, 0.
			_voiceToFindIndex++;
			if(_voiceToFindIndex >= SoundName.BaseballIntroVoicesToFindSequence.Length)
			{
				_voiceToFindIndex = 0;
			}
		}

		private void VoiceReminderToFind(TimeSpan delay, Action onComplete)
		{
			Application.MediaPlayer.PlaySoundsLine(delay, () =>
			{
				if(onComplete != null) onComplete();
			},
			                                       "act4/act4_intro2",
			                                       "shared/act4_5_6_word_" + _dataSource.RightWord);
		}

		private void PlayCheering(Action onComplete)
		{
			Application.MediaPlayer.DeferredSoundPlay("SoundEffects/act4/kids_cheering", 300, () =>
			{
				if(onComplete != null) onComplete();
			});
		}
	}
}
