/*
 * Runs a round-based activity: the child drags letter rocks onto four pots sharing a word family,
 * then drags each filled pot into the cauldron. OnNavigatedTo prepares the round, and
 * OnNavigatedToCompleted plays an intro before unblocking touches. OnPotDrop checks each dropped
 * letter. HandlePotFilling then either deals the next letter set or, after the fourth pot,
 * switches every pot to pouring. OnPotDrag, AnimatePourToCauldron and FinishHandlingPot pour and
 * return the pots; once all four are back, the cauldron spin, fireworks and next round follow. The
 * static EnableTouches and DraggingObject flags on Pot and Rock gate input between these steps.
 */
using System;
using System.Collections;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.HandHint.Drag;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.Internal;
using reading.Scripts.Models.MagicForest;
using reading.Scripts.Models.MagicForest.DebugTool;
using UnityEngine;

namespace reading.Scripts.Pages
{
	public class MagicForestPage : RewardablePageBase
	{
		public Wizard Tommy;
		public DragHandHint HintHand;

		public Pot[] Pots;
		/// <summary>
		/// Indexed 0 to PotsCount-1 by TurnRocks and InitRocks, in step with the data manager's
		/// Letters, so it needs at least four entries.
		/// </summary>
		public Rock[] Rocks;
		public Cauldron Cauldron;
		/// <summary>
		/// Hit-test area for pouring; SetPouringRegionSize recomputes its axes and centre every
		/// frame from the cauldron's width.
		/// </summary>
		public EllipseArea PouringRegion;
		/// <summary>
		/// Purple and pink pots pour from the left point, and every other pot type pours from the
		/// right.
		/// </summary>
		public Transform PouringPointLeft;
		public Transform PouringPointRight;
		public AudioClip BackgroundForestSound;

		private MagicForestDataManager _magicForestDataSource;

		/// <summary>
		/// True until the full welcome intro has finished once; after that, RunWelcomeBlock plays
		/// the shorter welcome-back intro.
		/// </summary>
		private bool _runWelcomeScene = true;
		/// <summary>
		/// Cleared on the first correct letter drop, after which StartRockHandHint does nothing; it
		/// is also passed to NextFamily.
		/// </summary>
		private bool _needShowRockHandHint = true;
		/// <summary>
		/// Counts pots that received their letter, while _returnedPotsCount counts pots poured and
		/// back in place; InitPots resets both to zero, and each ends its phase on reaching
		/// PotsCount.
		/// </summary>
		private int _filledPotsCount;
		private int _returnedPotsCount;
		private const int PotsCount = 4;
		private const int IncorrectSoundsCount = 5;
		/// <summary>
		/// Static, so the cycle of wrong-answer sounds is shared across instances; it runs from 1
		/// to IncorrectSoundsCount and is reset to 1 whenever the rocks are re-dealt.
		/// </summary>
		private static int _incorrectSoundNumber = 1;
		/// <summary>
		/// Counts completed rounds; its value modulo 3 picks both the pouring voice line and the
		/// short intro variant.
		/// </summary>
		private int _currentVoiceIndex;
		/// <summary>
		/// Time at which the pouring voice prompt queued in MakeReadyToPouring ends; pouring waits
		/// for it.
		/// </summary>
		private DateTime _potVoiceHintEnded;
		private Pot _tutorialPot;
		private Rock _tutorialRock;
		private RepeatHint _lettersVoiceHint;

		/// <summary>
		/// Handles drag deltas for pots during the pouring phase; only one pot may be dragged at a
		/// time, and the first delta that puts it inside PouringRegion hands control to the pour
		/// animation.
		/// </summary>
		private void OnPotDrag(GameObject go, Vector2 delta)
		{	
			var pot = go.GetComponent<Pot>();

			if (!Pot.EnableTouches)
				return;

			// && binds tighter than ||, so this returns when the pot is not ready to pour, or when
			// a different pot is already being dragged.
			if (pot.CurrentState != PotStates.ReadyToPouring || Pot.DraggingObject!=null && Pot.DraggingObject!=pot)
				return;
				
			pot.CallDrag(delta);
			// Claims the drag so other pots ignore input until FinishHandlingPot clears it.
			Pot.DraggingObject = pot;

			if (PouringRegion.ContainsPoint(pot.gameObject.transform.localPosition))
			{
				// Changing state and disabling touches here keeps further drag deltas from
				// re-entering this branch while the pot glides to its pouring point.
				pot.CurrentState = PotStates.PouringProcessing;
				Pot.EnableTouches = false; 

				Transform pouringPoint = pot.Type==PotType.Purple || pot.Type==PotType.Pink ? 
					PouringPointLeft : 
					PouringPointRight;

				pot.AnimateMovingToPoint(
					TimeSpan.FromMilliseconds(500), 
					TimeSpan.Zero, 
					pouringPoint.localPosition,
					() => StartCoroutine(AnimatePourToCauldron(pot)));
			}
		}

		/// <summary>
		/// Coroutine started once the pot reaches its pouring point: it fills the cauldron with the
		/// pot's colour, shows and speaks the word, then sends the pot back to its start over 700
		/// ms after a 1500 ms delay.
		/// </summary>
		private IEnumerator AnimatePourToCauldron(Pot pot)
		{
			// Waits out the time left until the voice prompt from MakeReadyToPouring ends, so the
			// word's sound does not play over it.
			yield return new WaitForSeconds((float) (_potVoiceHintEnded - DateTime.Now).TotalSeconds);

			pot.StartPouring();
			pot.AnimateHideLabel();
			// The PotType value is passed as the colour index.
			Cauldron.FillWithColor((int)pot.Type, TimeSpan.FromMilliseconds(600));
			Cauldron.AnimateShowWord(pot.Word,
				()=>Application.MediaPlayer.PlaySound("shared/act4_5_6_word_" + pot.Word));

			pot.AnimateMovingToPoint(TimeSpan.FromMilliseconds(700), TimeSpan.FromMilliseconds(1500), pot.InitialPosition,
				() =>
				{
					Cauldron.AnimateHideWord(pot.Word);
					FinishHandlingPot(pot);
					// Touches come back only after the pot is home, which keeps pours strictly one
					// at a time.
					Pot.EnableTouches = true; 
				});

		}

		private void FinishHandlingPot(Pot pot)
		{
			pot.CurrentState = PotStates.Returned;
			Pot.DraggingObject = null;
			// Example: the fourth returned pot brings the count to 4 and starts the spin.
			_returnedPotsCount++;
			ProgressBar.FillProgress(_returnedPotsCount);

			if (_returnedPotsCount == PotsCount)
				ShowMagicalScene();
		}

		private void ShowMagicalScene()
		{
			Cauldron.StartSpin();
		}


		/// <summary>
		/// Fireworks run for 11 seconds, and the callback fires 3 seconds after they end, at 14
		/// seconds.
		/// </summary>
		private void ShowFireworks(Action onComplete)
		{
			Cauldron.PlayFireworks(TimeSpan.FromSeconds(11));
			this.gameObject.PerformAfterDelay(() =>
			{
				if (onComplete != null)
					onComplete();
			}, TimeSpan.FromSeconds(11 + 3));
		}


		/// <summary>
		/// Called by NGUI when something is dropped on a pot; it is ignored unless both pots and
		/// rocks accept touches and the dropped object is a rock.
		/// </summary>
		private void OnPotDrop(GameObject go, GameObject draggedobject)
		{	
			if (!Pot.EnableTouches || !Rock.EnableTouches)
				return;

			Rock rock = draggedobject.GetComponent<Rock>();

			if (rock == null)
				return;

			var pot = go.GetComponent<Pot>();

			Debug.Log("MagicForestPage: Rock was dropped on Pot");

			// A pot that already has its letter rejects further rocks, and the letter just
			// returns.
			if (pot.CurrentState == PotStates.HasCorrectLetter)
			{
				rock.AnimateLetterToInitPosition();
				return;
			}


			// The letter is compared with the data manager's current correct letter, not with
			// anything on the pot, so any waiting pot accepts it.
			if (rock.Letter.Equals(_magicForestDataSource.CorrectLetter))
			{
				rock.RemoveLetter();
				rock.SetLetterAndRockToInitPose();

				pot.AttachFirstPartOfWord(_magicForestDataSource.CorrectLetter);
				// Input stays blocked during the enlarge animation; HandlePotFilling unblocks it.
				BlockAllTouches(true);

				pot.AnimateEnlargeWord(() => HandlePotFilling(pot));

				// A correct drop ends the rock hints: both the hand and the voice stop, and
				// clearing the flag keeps the hand from coming back.
				StopOrBreakRockHintHand(rock);
				StopRockVoiceHint();
				_needShowRockHandHint = false;
			}
			else
			{
				rock.AnimateLetterToInitPosition();

				// Example: after act5_intro_inc5 plays, the number becomes 6, exceeds
				// IncorrectSoundsCount and wraps to 1.
				Application.MediaPlayer.PlaySound("act5/act5_intro_inc" + _incorrectSoundNumber);
				_incorrectSoundNumber++;

				if (_incorrectSoundNumber>IncorrectSoundsCount)
					_incorrectSoundNumber = 1;
			}

		}

		/// <summary>
		/// Runs when the enlarge animation finishes; it advances rewards and moves either to the
		/// next letter or, at the fourth pot, to the pouring phase.
		/// </summary>
		private void HandlePotFilling(Pot pot)
		{

			pot.StartBubble();
			BlockAllTouches(false);
			
			pot.CurrentState = PotStates.HasCorrectLetter;

			_filledPotsCount++;

			IncreasePassedLevelCount();
			TryGiveRewardPiece();

			if (NeedShowAchivement)
				MakeNavigationButtonGray();

			if (_filledPotsCount == PotsCount)
			{
				MakeReadyToPouring();

				// Pots[0] becomes the tutorial pot, which the hint hand drags toward
				// PouringPointLeft.
				_tutorialPot = Pots[0];
				_tutorialPot.BringDepthDrag();

				// While the AppOptions flag is unset, the hint appears after 700 ms plus a third
				// of the voice prompt's length, and otherwise after 15 s. Example: a 3000 ms
				// prompt gives 700 + 1000 = 1700 ms.
				if (!Application.AppOptions.MagicalForest_HintHandPotFinished)
				{			
					Application.AppOptions.MagicalForest_HintHandPotFinished = true;
					var delay = TimeSpan.FromMilliseconds(700 +
					            (int) Application.MediaPlayer.GetSoundDuration("act5/act5_A" + (_currentVoiceIndex % 3 + 1)).TotalMilliseconds/3);
					_tutorialPot.ShowHandHint(HintHand, PouringPointLeft.gameObject, delay);
				}
				else
				{
					_tutorialPot.ShowHandHint(HintHand, PouringPointLeft.gameObject, TimeSpan.FromSeconds(15));
				}


			}
			else
			{
				// Not the last pot yet, so the next letter set is loaded, the rocks rotate to show
				// it, and the voice hint restarts after 7 s.
				ReceiveNextLetterSet();
				TurnRocks(false);
				StartRockVoiceHint(TimeSpan.FromSeconds(7));
			}

		}

		/// <summary>
		/// Switches to the pouring phase: the rocks turn and drop their letters, every pot becomes
		/// draggable, and rock touches stay off.
		/// </summary>
		private void MakeReadyToPouring()
		{
			TurnRocks(true);

			foreach (var pot in Pots)
			{
				pot.CurrentState = PotStates.ReadyToPouring;
			}

			Rock.EnableTouches = false;
			Pot.EnableTouches = true;

			var soundDelay = 700;
			// _currentVoiceIndex % 3 + 1 selects act5_A1 to act5_A3; for example, index 4 gives
			// act5_A2. The end time adds the same 700 ms delay to the clip's length.
			Application.MediaPlayer.DeferredSoundPlay("act5/act5_A" + (_currentVoiceIndex % 3 + 1), soundDelay);
			_potVoiceHintEnded = DateTime.Now + Application.MediaPlayer.GetSoundDuration("act5/act5_A" + (_currentVoiceIndex % 3 + 1)) + TimeSpan.FromMilliseconds(soundDelay);
		}




		/// <summary>
		/// Subscribes the rock hint handlers before base.Awake: starting a rock drag stops both
		/// rock hints, and releasing a rock restarts them.
		/// </summary>
		protected override void Awake()
		{
			_magicForestDataSource = new MagicForestDataManager();
			_currentVoiceIndex = 0;

			foreach (Rock rock in Rocks)
			{
				rock.DragBegan += (sender, args) =>
				{
					StopOrBreakRockHintHand(sender as Rock);
					StopRockVoiceHint();

				};

				rock.TouchEnded +=(sender, args) => 
				{
					// StartRockHandHint does nothing once a correct letter has been placed.
					StartRockHandHint(TimeSpan.FromSeconds(7));
					StartRockVoiceHint();
				};
			}

			base.Awake();
		}

		/// <summary>
		/// Wires NGUI drop and drag listeners to each pot and subscribes the cauldron's spin-stop
		/// event, which drives the move to the next round.
		/// </summary>
		protected override void Start()
		{
			foreach (Pot pot in Pots)
			{
				UIEventListener.Get(pot.gameObject).onDrop += OnPotDrop;
				UIEventListener.Get(pot.gameObject).onDrag += OnPotDrag;
				pot.DragBegan += (sender, args) =>
				{
					StopOrBreakPotHintHand(sender as Pot);
				};

				pot.TouchBegan += (sender, args) =>
				{
					// Tapping a pot that is still waiting for a letter repeats the family sound.
					if ((sender as Pot).CurrentState == PotStates.WaitingForLetter)
						Application.MediaPlayer.PlaySound("act5/act5_family_" + _magicForestDataSource.Family);
				};
			}


			Cauldron.SpinStopEvent += () => ShowFireworks(() =>
			{
				if (NeedShowAchivement)
					ShowAchievement();

				Cauldron.ClearAllFireworks();
				_currentVoiceIndex++;

				// When the counter reaches Int32.MaxValue it goes back to 0, so the next increment
				// cannot overflow.
				if (_currentVoiceIndex>Int32.MaxValue-1)
					_currentVoiceIndex = 0;

				// TurnRocks reads Letters only when its one-second timers fire, and by then
				// ShowNextRound has already moved to the new family.
				TurnRocks(false);
				ShowNextRound();
				// Runs after the index has advanced, so PlayShortIntro picks the next intro
				// variant, and after ShowNextRound, so it names the new pots' family.
				PlayShortIntro();

			});

			base.Start();
		}


		protected override void Update()
		{
			SetPouringRegionSize();
			base.Update();
		}


		private void SetPouringRegionSize()
		{
			// Example: a cauldron 400 wide gives axes of 860 and 644 and a centre at x -40, 120
			// above the cauldron's local y.
			var cauldronWidth = Cauldron.GetComponent<UIWidget>().width;
			PouringRegion.LargeAxis = (int) (cauldronWidth*2.15f);
			PouringRegion.LittleAxis = (int) (cauldronWidth*1.61f);
			PouringRegion.CenterPoint = new Vector2(-cauldronWidth*0.1f, Cauldron.transform.localPosition.y) + new Vector2(0, cauldronWidth*0.3f);
		}
		

		#region  Page methods

		/// <summary>
		/// Order matters: the voice hint must exist before anything starts it, and ShowNextRound
		/// picks the family before InitRocks reads its letters.
		/// </summary>
		public override void OnNavigatedTo(object arg)
		{
			FlurryAgent.Instance.logEvent("Started activity #5");
			InitRockVoiceHint();
			ShowNextRound();
			InitRocks();

			Application.MediaPlayer.PlayBackgroundMusicIfEnabled();
			Application.MediaPlayer.MakeBackgroundMusicQuiet();

			ResetPassedLevels();
			base.OnNavigatedTo(arg);
		}

		public override void OnNavigatedToCompleted()
		{
			Application.MediaPlayer.StopBackgroundMusic();
			Application.MediaPlayer.PlaySoundEffect(BackgroundForestSound, false, true);

			RunWelcomeBlock();
			base.OnNavigatedToCompleted();
		}

		public override void OnNavigatedFrom()
		{
			base.OnNavigatedFrom();
			// Touches are blocked first, so no input reaches objects while their timers and
			// animations are destroyed.
			BlockAllTouches(true);

			CancelAllAnimations();
			Cauldron.Reset();

			Application.MediaPlayer.StopAllSounds();
			Application.MediaPlayer.StopAllSoundEffects();
			Application.MediaPlayer.Clear();
		}

		#endregion



		/// <summary>
		/// Destroys every DispatcherTimer and Storyboard on the page object, including pending
		/// rock-turn and welcome timers, then tells each rock, each pot and any tutorial objects to
		/// stop theirs.
		/// </summary>
		private void CancelAllAnimations()
		{
			var timers = gameObject.GetComponents<DispatcherTimer>();
			var storyboards = gameObject.GetComponents<Storyboard>();

			foreach (DispatcherTimer timer in timers)
			{
				Destroy(timer);
			}

			foreach (Storyboard board in storyboards)
			{
				Destroy(board);
			}

			foreach (var rock in Rocks)
			{
				rock.CancelAllAnimations();
			}

			foreach (var pot in Pots)
			{
				pot.CancelAllAnimations();
			}

			if (_tutorialPot!=null)
			{
				_tutorialPot.StopHintHand();
			}

			if (_tutorialRock!=null)
			{
				_tutorialRock.StopHandHint();
			}

		}




		#region WelcomeScene
		private void RunWelcomeBlock()
		{
			// Touches stay blocked until the chosen intro ends and Tommy disappears.
			BlockAllTouches(true);

			if (_runWelcomeScene)
				ShowWelcomeScene();
			else ShowWelcomeBackScene();

		}

		private void ShowWelcomeBackScene()
		{
			Tommy.Appear(PlayWelcomeBackIntro);
		}

		/// <summary>
		/// Tommy appears after a one-second timer that destroys itself on its first tick.
		/// </summary>
		private void ShowWelcomeScene()
		{
			var dt = gameObject.AddComponent<DispatcherTimer>();
			dt.IntervalMilliseconds = 1000;
			dt.Tick += (sender, args) =>
			{
				Tommy.Appear(PlayWelcomeIntro);
				Destroy(dt);
			};

			dt.Begin();
		}

		/// <summary>
		/// Plays the intro clips in sequence, then hides Tommy; only after that are the hints
		/// scheduled, touches enabled and the full welcome marked as played.
		/// </summary>
		private void PlayWelcomeIntro()
		{
			Application.MediaPlayer.PlaySoundsLine(TimeSpan.Zero, 
				()=>Tommy.Disappear(
					()=>
					{
						StartRockVoiceHint(TimeSpan.FromSeconds(10));
						StartRockHandHint(TimeSpan.Zero);
						BlockAllTouches(false);
						_runWelcomeScene = false;
					}
					),
				"act5/act5_intro1",
				"act5/act5_intro2",
				"act5/act5_intro3a",
				"act5/act5_family_"+_magicForestDataSource.Family,
				"act5/act5_intro3b"
				);
		}

		private void PlayWelcomeBackIntro()
		{
			Application.MediaPlayer.PlaySoundsLine(TimeSpan.Zero, 
				()=>Tommy.Disappear(
					()=>
					{
						StartRockHandHint(TimeSpan.Zero);
						StartRockVoiceHint(TimeSpan.FromSeconds(10));
						BlockAllTouches(false);
					}
					),
				"act5/act5_intro5",
				"act5/act5_intro3a",
				"act5/act5_family_"+_magicForestDataSource.Family,
				"act5/act5_intro3b"
				);
		}


		/// <summary>
		/// Variant 0 plays the basic family prompt, variant 1 prefixes act5_intro6, and variant 2
		/// replaces act5_intro3a with act5_intro7; each one ends by restarting the rock voice hint.
		/// </summary>
		private void PlayShortIntro()
		{
			if (_currentVoiceIndex % 3 == 0)
				Application.MediaPlayer.PlaySoundsLine(TimeSpan.Zero, StartRockVoiceHint, 
				"act5/act5_intro3a",
				"act5/act5_family_" + _magicForestDataSource.Family,
				"act5/act5_intro3b");

			if (_currentVoiceIndex % 3 == 1)
				Application.MediaPlayer.PlaySoundsLine(TimeSpan.Zero, StartRockVoiceHint, 
				"act5/act5_intro6",
				"act5/act5_intro3a",
				"act5/act5_family_" + _magicForestDataSource.Family,
				"act5/act5_intro3b");

			if (_currentVoiceIndex % 3 == 2)
				Application.MediaPlayer.PlaySoundsLine(TimeSpan.Zero,
				StartRockVoiceHint, 
				"act5/act5_intro7",
				"act5/act5_family_" + _magicForestDataSource.Family,				
				"act5/act5_intro3b");
		}
		#endregion



		#region Queries
		private void ReceiveNextLetterSet()
		{
			_magicForestDataSource.NextLetterSet();
		}

		private void ShowNextRound()
		{
			_magicForestDataSource.NextFamily(_needShowRockHandHint);
			BlockAllTouches(false);
			Cauldron.Reset();
			InitPots();
			MakeNavigationButtonColorful();
		}

		private void InitPots()
		{
			// Resets both counters for the new round.
			_returnedPotsCount = _filledPotsCount = 0;
			Pot.EnableTouches = true;
			foreach (var pot in Pots)
			{
				pot.CurrentState = PotStates.WaitingForLetter;
				pot.SetSuffixPartOfWord(_magicForestDataSource.Family);
			}
		}

		/// <summary>
		/// With removeLetters true, each rock turns and loses its letter; otherwise it turns to
		/// show Letters[i], and rock touches return as each rock's animation completes. All four
		/// timers fire after one second.
		/// </summary>
		private void TurnRocks(bool removeLetters)
		{
			Rock.EnableTouches = false;
			for (int i=0;i<PotsCount;i++)
			{
				// Copies the index so each timer's closure keeps its own rock.
				var localI = i;

				var dispTimer = gameObject.AddComponent<DispatcherTimer>();
				dispTimer.IntervalMilliseconds = 1000;
				dispTimer.Tick += (sender, args) =>
				{
					if (removeLetters)
					{
						Rocks[localI].RotateAndRemoveLetter(null);
					}
					else Rocks[localI].RotateAndSetLetter(_magicForestDataSource.Letters[localI],
						() =>
						{
							Rocks[localI].SetLetterAndRockToInitPose();
							Rock.EnableTouches = true;
						});
					
					
					Destroy(dispTimer);	
				};
				dispTimer.Begin();					
			}


			// Re-dealing the rocks restarts the wrong-answer sounds at the first clip.
			_incorrectSoundNumber = 1;
		}

		private void InitRocks()
		{
			for (int i = 0; i < PotsCount; i++)
			{
				Rocks[i].Letter = _magicForestDataSource.Letters[i];
				Rocks[i].SetLetterAndRockToInitPose();
			}

			_incorrectSoundNumber = 1;
		}



		#endregion


		#region Controls managing

		private void BlockAllTouches(bool value)
		{
			// true blocks both rocks and pots, and false enables both.
			Rock.EnableTouches = Pot.EnableTouches = !value;
		}

		#endregion

		#region Hints
		private void InitRockVoiceHint()
		{
			// The repeated action plays one of the act5_intro_L clips at random; the two
			// StartRockVoiceHint overloads start it with the default first interval or with a
			// given one.
			_lettersVoiceHint = new RepeatHint(gameObject, 
				TimeSpan.FromSeconds(5), 
				TimeSpan.FromSeconds(7), 
				3, 
				()=>Application.MediaPlayer.PlaySoundRandomly("act5/act5_intro_L", 2));
		}

		private void StartRockVoiceHint()
		{
			_lettersVoiceHint.Start();	
		}

		private void StartRockVoiceHint(TimeSpan firstInterval)
		{
			_lettersVoiceHint.StartWithFirstInterval(firstInterval);	
		}

		private void StopRockVoiceHint()
		{
			_lettersVoiceHint.Stop();
		}


		#region HintHand
		/// <summary>
		/// If a pot other than the tutorial pot is dragged, the tutorial pot snaps back to its
		/// start before its hint stops; either way the reference is cleared, so later drags skip
		/// this.
		/// </summary>
		private void StopOrBreakPotHintHand(Pot pot)
		{
			if (_tutorialPot!=null)
			{
				if (pot!=_tutorialPot && _tutorialPot!=null)
				{
					_tutorialPot.ReturnToInitPositionImmediately(null);
				}

				_tutorialPot.StopHintHand();
				_tutorialPot = null;
			}
		}

		private void StartRockHandHint(TimeSpan firstInerval)
		{
			if (!_needShowRockHandHint)
				return;

			// Rocks[0] is always the tutorial rock, and the hint aims at the label of Pots[0].
			_tutorialRock = Rocks[0];
			_tutorialRock.ShowHandHint(HintHand, Pots[0].LabelContainer.gameObject, firstInerval);
		}

		/// <summary>
		/// Mirrors StopOrBreakPotHintHand for the tutorial rock.
		/// </summary>
		private void StopOrBreakRockHintHand(Rock rock)
		{
			if (_tutorialRock!=null)
			{
				if (rock != _tutorialRock && _tutorialRock!=null)
				{
					_tutorialRock.SetLetterAndRockToInitPose();

				}

				_tutorialRock.StopHandHint();
				_tutorialRock = null;
			}
		}


		#endregion

		#endregion

	}
}
