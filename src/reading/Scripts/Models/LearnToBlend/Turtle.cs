/*
 * Drives a turtle that slides along x from an initial point to a target point past three letters.
 * It highlights each letter as it reaches it and can speak each letter. The Prepare methods set
 * Animator flags for a pose, reset the position and resize the widget. AnimateMovingAndSayWord
 * reads Mode.CurrentMode for its sound and animation name, so a mode must be selected first. When
 * the move finishes, it clears the movement flags, stops the sound and calls the completion
 * callback. Taps raise Pressed.
 */
using System;
using System.Linq;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Application;
using NGUI.Scripts.Internal;

using UnityEngine;

using Application = Assets.CyneTec.Unity3D.Application.Application;
using Vector3 = UnityEngine.Vector3;

namespace reading.Scripts.Models.LearnToBlend
{
    public class Turtle : PlayableMonoBehaviour
    {
	    public const string TurtleSlowAnimationName = "PlaySlow";

	    public const string TurtleNormalAnimationName = "PlayNormal";

	    public const string TurtleFastAnimationName = "PlayFast";

		private const string TurtleTutorialModeName = "TutorialModeFinished";

	    public const int TurtleSlowAnimationDuration = 6000;

	    public const int TurtleNormalAnimationDuration = 3250;

	    public const int TurtleFastAnimationDuration = 1800;

		private const string TurtlePrepareNormalName = "PreparedNormal";

		private const string TurtlePrepareFastName = "PreparedFast";

		public GameObject InitialPositionPoint;

        public GameObject TargetPositionPoint;

		public Letter[] Letters;

		private UIWidget _widget;

		private Animator _animator;

		public Animator EavesAnimator;

		public event System.Action Pressed;

	    public bool IsTurtleAtInitialPosition { get; private set; }

		/// <summary>
		/// Index of the next letter to highlight during a move, from 0 to 3.
		/// </summary>
		private int _currentCheckButton;

		/// <summary>
		/// Widget sizes for the two poses. Every preparation except PrepareForScate uses the cane
		/// size.
		/// </summary>
		private readonly Vector2 _sizeWithCane = new Vector2(354, 511);

		private readonly Vector2 _sizeOnSkate = new Vector2(368, 568);

		public override void Awake()
		{
			base.Awake();
			_animator = gameObject.GetComponent<Animator>();
			_widget = gameObject.GetComponent<UIWidget>();
		}

		public override void Start()
		{
		    base.Start();
			// Syncs the tutorial flag with the app options; PrepareForCane later forces this flag
			// to true.
			_animator.SetBool(TurtleTutorialModeName, Application.AppOptions.TutorialIsFinished);
		}

	    private void OnPress(bool isDown)
	    {
		    if (!isDown)
			{
				return;
			}

		    if (Pressed != null)
		    {
			    Pressed();
		    }
	    }

	    public void PrepareForCane()
	    {
			EavesAnimator.SetBool("BlinkCaneSneakers", true);
			EavesAnimator.SetBool("BlinkSkate", false);

			_animator.SetBool(TurtlePrepareNormalName, false);
			_animator.SetBool(TurtlePrepareFastName, false);
			_animator.SetBool(TurtleTutorialModeName, true);
			MoveToInitialPosition();
			SetSize(false);
	    }

	    public void PrepareForSneakers()
	    {
		    EavesAnimator.SetBool("BlinkCaneSneakers", true);
		    EavesAnimator.SetBool("BlinkSkate", false);

			_animator.SetBool(TurtlePrepareNormalName, true);
			_animator.SetBool(TurtlePrepareFastName, false);
			MoveToInitialPosition();
			SetSize(false);
	    }

		public void PrepareForScate()
		{
			EavesAnimator.SetBool("BlinkCaneSneakers", false);
			EavesAnimator.SetBool("BlinkSkate", true);

			_animator.SetBool(TurtlePrepareNormalName, false);
			_animator.SetBool(TurtlePrepareFastName, true);
			MoveToInitialPosition();
			SetSize(true);
		}

		public void PrepareForTutorial()
		{
			MoveToInitialPosition();
			SetSize(false);
		}

		private void SetSize(bool onSkate)
		{
			_widget.width = onSkate ? (int) _sizeOnSkate.x : (int) _sizeWithCane.x;
			_widget.height = onSkate ? (int) _sizeOnSkate.y : (int) _sizeWithCane.y;
		}

	    public void MoveToInitialPosition()
	    {
			gameObject.transform.localPosition = InitialPositionPoint.transform.localPosition;
			IsTurtleAtInitialPosition = true;
	    }

		public void AnimateMovingAndSayWord(TimeSpan duration, bool sayLetterSeparated, System.Action completion)
		{
			// Reset so that each move starts highlighting from the first letter.
			_currentCheckButton = 0;
			Application.MediaPlayer.PlaySoundEffect(Mode.CurrentMode.SoundEffectOnMoving, false, Mode.CurrentMode.IsAudioClipLooped);
			// Each call adds a new Storyboard component to the object.
			var animation = gameObject.AddComponent<Storyboard>();

			var doubleAnimation = new DoubleAnimation
			{
				Duration = duration,
				From = gameObject.transform.localPosition.x,
				To = TargetPositionPoint.transform.localPosition.x,
				AutoReverse = false
			};
			// Each tick changes only x, keeping the turtle's y and z.
			doubleAnimation.Tick += value =>
			{                     
				var localPostion = gameObject.transform.localPosition;
				localPostion.x = (float)value;   
				gameObject.transform.localPosition = localPostion;

				// Hightlight item when reaching the touching zone.
			    if (_currentCheckButton < 3)
				{
					// Only the first three letters are checked. A letter lights up when 1.1 times
					// the turtle's x passes the letter's left edge. For example, a letter at x 200
					// with width 100 has its edge at 150, so it triggers once the turtle reaches x
					// 137 (1.1 × 137 = 150.7).
					var letter = Letters[_currentCheckButton];
					if (1.1f * localPostion.x > letter.transform.localPosition.x - letter.LetterWidget.width / 2f)
					{
						letter.HightlightLetterAndSay(sayLetterSeparated);
						_currentCheckButton++;
					}
				}

				// Remove hightlight.
				if (_currentCheckButton <= 0)
				{
					return;
				}

				// The previous letter is dehighlighted once the turtle passes its centre plus a
				// quarter of Letter.Frame width, for example beyond x 225 for a letter at 200 with
				// Frame.x 100. This repeats on every later tick until the next letter lights up.
				var previousLetter = Letters[_currentCheckButton - 1];
				if (localPostion.x > previousLetter.transform.localPosition.x + Letter.Frame.x / 4)
				{
					Letters[_currentCheckButton - 1].Dehightlight();
				}
			};
			animation.Children.Add(doubleAnimation);

			animation.Completed += (o, args) =>
			{
			    IsTurtleAtInitialPosition = false;
				_animator.SetBool(TurtleSlowAnimationName, false);
				_animator.SetBool(TurtleNormalAnimationName, false);
				_animator.SetBool(TurtleFastAnimationName, false);
				Application.MediaPlayer.StopSoundEffect(Mode.CurrentMode.SoundEffectOnMoving);
				// completion is called directly, so callers must pass a non-null action.
				completion();
			};

			if (!sayLetterSeparated)
			{
			    // When letters are not spoken separately, the whole word's clip is scheduled.
			    // Letter names "c", "a" and "t" give "act1/cat_scate_audio".
			    Application.MediaPlayer.DeferredSoundPlay("act1/" + ItemName() + "_scate_audio", 200);
			}


			animation.Begin();
			// Completed clears only the three speed flags, so a mode AnimationName outside those
			// names stays set.
			_animator.SetBool(Mode.CurrentMode.AnimationName, true);
		}

		private string ItemName()
		{
			return Letters.Aggregate(string.Empty, (current, letter) => current + letter.LetterName);
		}
    }
}
