/*
 * Runs one rocket-building round on screen. TuneRocketWithModel loads a RocketModel's textures and
 * lays out the parts, base, crumble pieces and placeholders, and it must run before parts can
 * snap, because snapping reads the current model. InitWithWordsData then resets the round, gives
 * each part a suffix and starts the timer. Letters attached through AttachLetterToRocketPart are
 * counted: the first one starts the ignition and crash timer after a delay, and the third stops
 * the timer and makes every part draggable. AttachBuildPartIfNeed then snaps parts in SequenceId
 * order, and the last one raises CompleteBuiltEvent. If the TimeBar runs out first, StartCrumble
 * begins the crash animation, and CrumblesHasAppeared throws the crumble pieces with physics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace reading.Scripts.Models.Rocket
{
	public class Rocket : MonoBehaviour
	{
		/// <summary>
		/// After TuneRocketWithModel, these are in order of ascending height, and each part's
		/// SequenceId points at its entry in PlacesParts.
		/// </summary>
		public RocketPart[] Parts;
		public UIWidget[] PlacesParts;
		public UITexture Base;
		public UITexture Assembled;

		public GameObject CrumbleBase;
		public UITexture[] CrumbleParts;
		public Ignition Ignition;
		public ParticleSystem SmokeParticle;
		public AudioClip CrashSound;
		public AudioClip EngineStartSound;
		public AudioClip LaunchSound;
		public AudioClip AssemblePartSound;
		public AudioClip EngineWorkingSound;
		public TimeBar TimeBar;

		public event Action CompleteBuiltEvent;
		public event Action LettersOnPlacesEvent;
		public event Action StartCrumbleEvent;
		public event Action RocketCrumbledEvent;
		private Storyboard _ignitionStoryboard;
		/// <summary>
		/// Force and torque for each crumble piece, matched by array index to CrumbleParts in
		/// CrumblesHasAppeared.
		/// </summary>
		private readonly CrumbleParameters[] _crumblePars = 
		{
			new CrumbleParameters { Force = new Vector2(-8, 0), Torque = 1},
			new CrumbleParameters { Force = new Vector2(-2, 0), Torque = 0.1f},
			new CrumbleParameters { Force = new Vector2(0, 0), Torque = 0},
			new CrumbleParameters { Force = new Vector2(8, 0), Torque = -1}
		};

		private Animator _animator;
		/// <summary>
		/// Counts calls to AttachLetterToRocketPart in this round. The values 1, 2 and
		/// PartsInRocketCount each start different sounds and steps.
		/// </summary>
		private byte _rocketPartsHavePrefixesCount;
		/// <summary>
		/// SequenceId of the next part allowed to snap. Once it reaches PartsInRocketCount,
		/// AttachBuildPartIfNeed does nothing.
		/// </summary>
		private byte _rocketPartWaitsBuildIndex;
		private const byte PartsInRocketCount = 3;
		private RocketModel _currentModel;

		protected virtual void OnStartCrumbleEvent()
		{
			Action handler = StartCrumbleEvent;
			if (handler != null) 
				handler();
		}

		protected virtual void OnRocketCrumbledEvent()
		{
			Action handler = RocketCrumbledEvent;
			if (handler != null) 
				handler();
		}

		protected virtual void OnLettersOnPlacesEvent()
		{
			Action handler = LettersOnPlacesEvent;
			if (handler != null) 
				handler();
		}

		protected virtual void OnRocketIsBuiltEvent()
		{
			Action handler = CompleteBuiltEvent;
			if (handler != null) 
				handler();
		}

		private void Awake()
		{
			_animator = GetComponent<Animator>();
			SmokeParticle.playOnAwake = false;
			Ignition.SwitchOff();
			SmokeParticle.Stop();
			
			TimeBar.TimeIsOutEvent += StartCrumble;
			// Ignition grows as time runs out: remaining 1 gives size 0, 0.5 gives 0.75, and 0
			// gives 1.5.
			TimeBar.NormalizedTimeChangedEvent += (normRemainTime)  => Ignition.SetSize((1 - normRemainTime) * 1.5f);

			// Both a touch ending and every Update try to snap, so a part dropped in range
			// attaches on release or on the next frame.
			foreach(var rocketPart in Parts)
				rocketPart.TouchEnded += (sender, args) => AttachBuildPartIfNeed();
		}

		private void Update()
		{
			AttachBuildPartIfNeed();
		}

		private void OnDisable()
		{
			UnloadResources();
			Ignition.SwitchOff();
			SmokeParticle.Stop();
			StopCrashTiming();
			Application.MediaPlayer.StopAllSoundEffects();
		}

		/// <summary>
		/// Only the part whose SequenceId equals the waiting index can attach, so parts are built
		/// strictly in sequence. It must be in ReadyToDrag status and within 70 local units of its
		/// place.
		/// </summary>
		private void AttachBuildPartIfNeed()
		{
			if(_rocketPartWaitsBuildIndex >= PartsInRocketCount)
				return;

			var waitPartPosition = PlacesParts[_rocketPartWaitsBuildIndex].transform.localPosition;
			var needAttachPart = Parts.FirstOrDefault(part => part.SequenceId == _rocketPartWaitsBuildIndex);
			// Example: a part offset (30, 40) from its place is 50 units away, which is near
			// enough.
			bool isNearWantedPosition = (needAttachPart.transform.localPosition - waitPartPosition).magnitude < 70;

			if(!isNearWantedPosition || needAttachPart.Status != RocketPartStatus.ReadyToDrag)
				return;

			needAttachPart.AttachToPlace(waitPartPosition);

			var oldTexture = Assembled.mainTexture;
			// Models "3" and "4" show a staged assembled image numbered by parts placed so far (1
			// to 3). Its height is 1.9116 times the base width, and the previous texture is
			// unloaded only after the new one is assigned.
			if (_currentModel.Id == "3" || _currentModel.Id == "4")
			{
				Assembled.mainTexture =
					EntryPointBase.ResourcesLoader.Load<Texture2D>("Images/_Rocket/rocket" + _currentModel.Id + "/assembled/" +
					                                (_rocketPartWaitsBuildIndex + 1));
				Assembled.panel.Refresh();
				Assembled.width = Base.width;
				Assembled.height = (int)(1.9116 * Assembled.width);
				EntryPointBase.ResourcesLoader.Unload(oldTexture);
			}

			// When an assembled image exists, it stands in for both the base and the attached
			// part's own texture. For other models Assembled stays null after PrepareToNewRound,
			// so both remain visible.
			if (Assembled.mainTexture != null)
			{
				Base.enabled = false;
				needAttachPart.Texture.enabled = false;
			}

			needAttachPart.Release();
			Application.MediaPlayer.PlaySoundEffect(AssemblePartSound);

			// Checked before the increment, so index 2 here means the third and last part has just
			// been placed.
			if(_rocketPartWaitsBuildIndex == PartsInRocketCount - 1)
				OnRocketIsBuiltEvent();

			_rocketPartWaitsBuildIndex++;
		}

		/// <summary>
		/// suffixes needs at least Parts.Length entries. They are assigned by Parts position, which
		/// follows height order after TuneRocketWithModel.
		/// </summary>
		public void InitWithWordsData(List<string> suffixes)
		{
			PrepareToNewRound();
			for(int partIndex = 0; partIndex < Parts.Length; partIndex++)
				Parts[partIndex].SetSuffix(suffixes[partIndex]);

			TimeBar.InitTimer();
		}

		private void PrepareToNewRound()
		{
			GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
			SmokeParticle.Stop();
			Ignition.SwitchOff();
			_rocketPartsHavePrefixesCount = _rocketPartWaitsBuildIndex = 0;

			var oldTexture = Assembled.mainTexture;
			Assembled.mainTexture = null;
			EntryPointBase.ResourcesLoader.Unload(oldTexture);

			foreach (RocketPart part in Parts)
			{
				// false snaps parts back at once, without the slide animation.
				part.ReturnToInitialPosition(false);
				part.MakeReadyForAttachPrefix();
				part.Texture.enabled = true;
			}

			Base.gameObject.SetActive(true);
			Base.enabled = true;
			CrumbleBase.SetActive(false);
			// Sets the animator to its no-crumble state. CrumbleAnimationPlay also sets
			// CrumbleBase active again.
			CrumbleAnimationPlay(false);

			foreach (UITexture crumblePart in CrumbleParts)
			{
				// Crumble pieces stay transparent, unrotated, static and anchored until the next
				// crash releases them.
				crumblePart.color = new Color(1, 1, 1, 0);
				crumblePart.transform.localEulerAngles = new Vector3(0, 0, 0);
				crumblePart.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
				crumblePart.GetComponent<UIAnchor>().enabled = true;
			}
		}

		private void CrumbleAnimationPlay(bool value)
		{
			// The two animator flags are always set to opposite values.
			_animator.SetBool("NoCrumbleParts", !value);
			_animator.SetBool("StartCrumble", value);
			CrumbleBase.SetActive(true);
		}

		/// <summary>
		/// Fills Parts in ascending height order, and gives each part the SequenceId equal to its
		/// piece's index in PiecesWithoutBase.
		/// </summary>
		public void TuneRocketWithModel(RocketModel model)
		{
			_currentModel = model;
			UnloadResources();

			var prefix = "Images/_Rocket/rocket" + model.Id;
			//Base
			Base.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>(prefix + "/base");
			Base.width = (int) model.Base.Size.x;
			Base.height = (int) model.Base.Size.y;

			//Pieces
			var sortedPiecesInfo = model.GetSortedByHeightPieces();
			for (int pieceIndex = 0; pieceIndex < sortedPiecesInfo.Count; pieceIndex++)
			{
				RocketPart currentPart = Parts[pieceIndex];

				// Example: if the piece heights in file order are 100, 50 and 80, Parts[0..2] get
				// SequenceId 1, 2 and 0.
				currentPart.SequenceId = (byte)model.PiecesWithoutBase.IndexOf(sortedPiecesInfo[pieceIndex]);
				currentPart.Texture.mainTexture =
					EntryPointBase.ResourcesLoader.Load<Texture2D>(prefix + '/' + sortedPiecesInfo[pieceIndex].ImageName);
				currentPart.Texture.width = (int) sortedPiecesInfo[pieceIndex].Size.x;
				currentPart.Texture.height = (int) sortedPiecesInfo[pieceIndex].Size.y;
				// Label y is the fraction times the texture height, for example 0.25 × 200 = 50.
				currentPart.WordLabel.transform.localPosition = new Vector3(0, sortedPiecesInfo[pieceIndex].LabelRelativePosition * Parts[pieceIndex].Texture.height);

				currentPart.UpdateBorderRectangle();
			}

			//Crumbles
			for (int crumbleIndex = 0; crumbleIndex < CrumbleParts.Length; crumbleIndex++)
				CrumbleParts[crumbleIndex].mainTexture =
					EntryPointBase.ResourcesLoader.Load<Texture2D>(prefix + "/crumble" + (crumbleIndex + 1));

			//Missing Places
            for(int placeIndex = 0; placeIndex < PlacesParts.Length; placeIndex++)
            {
				UIWidget widget = PlacesParts[placeIndex].GetComponent<UIWidget>();
                // First throws if no piece has this SequenceId. Each placeholder sits
                // PositionInRocket above the base's local position.
                var partInThisPlace = model.PiecesWithoutBase.First(part => part.SequenceId == placeIndex);
                widget.cachedTransform.localPosition = new Vector3(0, partInThisPlace.PositionInRocket) + Base.transform.localPosition;
            }

			// IgnitionPositionY is a fraction of base height, truncated to an int: 0.1 × 300 gives
			// 30.
			Ignition.SetPosition((int)(model.IgnitionPositionY * Base.height));
		}

		private void StartIgnition()
		{
			Ignition.SwitchOn();
			Ignition.SetSize(0);
		}

		/// <summary>
		/// Each reference is cleared before its texture is unloaded, and Unity is then asked to
		/// free assets that are no longer used.
		/// </summary>
		private void UnloadResources()
		{
			Texture oldTexture;
			foreach (var rocketPart in Parts)
			{
				oldTexture = rocketPart.Texture.mainTexture;
				rocketPart.Texture.mainTexture = null;
				EntryPointBase.ResourcesLoader.Unload(oldTexture);
			}
			foreach (var crumblePart in CrumbleParts)
			{
				oldTexture = crumblePart.mainTexture;
				crumblePart.mainTexture = null;
				EntryPointBase.ResourcesLoader.Unload(oldTexture);
			}

			oldTexture = Base.mainTexture;
			Base.mainTexture = null;
			EntryPointBase.ResourcesLoader.Unload(oldTexture);

			oldTexture = Assembled.mainTexture;
			Assembled.mainTexture = null;
			EntryPointBase.ResourcesLoader.Unload(oldTexture);

			Resources.UnloadUnusedAssets();
		}

		private void TrackTimeToCrashAndGrowIgnition()
		{
			StartIgnition();
			TimeBar.StartTrackTime();
		}

		public void StopCrashTiming()
		{
			TimeBar.StopTrackTime();
		}

		/// <summary>
		/// Disables the animator and makes the body Dynamic, so physics moves the rocket from here
		/// on.
		/// </summary>
		public void BlastOff()
		{
			_animator.enabled = false;
			Application.MediaPlayer.StopSoundEffect(EngineWorkingSound);
			Application.MediaPlayer.PlaySoundEffect(LaunchSound);
			GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
			Ignition.AnimateGrowingUp();
		}

		/// <summary>
		/// Runs on TimeBar timeout. It counts a failed attempt and keeps the crumble pieces
		/// transparent until CrumblesHasAppeared makes them opaque.
		/// </summary>
		private void StartCrumble()
		{
			OnStartCrumbleEvent();
			TimeBar.UnsuccessAttempts++;
			Application.MediaPlayer.PlaySoundEffect(CrashSound);
			_animator.enabled = true;
			foreach (UITexture crumblePart in CrumbleParts)
			{
				crumblePart.color = new Color(1, 1, 1, 0);
			}

			CrumbleAnimationPlay(true);

			StartSmokeAnimation();
			Ignition.AnimateGrowingDown();
		}

		/// <summary>
		/// Makes each crumble piece visible, dynamic and unanchored, pushes it with the matching
		/// _crumblePars entry, then hides the base and raises RocketCrumbledEvent.
		/// </summary>
		public void CrumblesHasAppeared()
		{
			Application.MediaPlayer.StopSoundEffect(EngineWorkingSound);
			foreach (UITexture crumblePart in CrumbleParts)
			{
				crumblePart.color = new Color(1, 1, 1, 1);
				crumblePart.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
				crumblePart.GetComponent<UIAnchor>().enabled = false;
				// Array.IndexOf gives the piece's slot, so the first piece gets force (-8, 0) and
				// torque 1.
				crumblePart.GetComponent<Rigidbody2D>().AddForce(_crumblePars[Array.IndexOf(CrumbleParts, crumblePart)].Force);
				crumblePart.GetComponent<Rigidbody2D>().AddTorque(_crumblePars[Array.IndexOf(CrumbleParts, crumblePart)].Torque);
			}

			Base.gameObject.SetActive(false);
			OnRocketCrumbledEvent();
		}

		private void StartSmokeAnimation()
		{
			SmokeParticle.Play();
			// Over 3500 ms the value rises 0 to 1 and then reverses. RGB is 0.6 of the value, so
			// 0.5 gives (0.3, 0.3, 0.3, 0.5).
			var animation = new DoubleAnimation()
			{
				Duration = TimeSpan.FromMilliseconds(3500),
				From = 0,
				To = 1,
				AutoReverse = true,
				EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
			};

			animation.Tick += (args) =>
			{
				float value = (float)args;
				SmokeParticle.startColor = new Color(value * 0.6f, value * 0.6f, value * 0.6f, value);
			};

			// A new Storyboard component is added on every crumble and removed once it completes.
			Storyboard.Play(gameObject, animation, () => SmokeParticle.Stop());
		}

		/// <summary>
		/// The counter grows on every call, whichever part is passed in.
		/// </summary>
		public void AttachLetterToRocketPart(RocketPart rocketPart, string letter)
		{
			rocketPart.AttachPrefixAndVoiceWord(letter);
			_rocketPartsHavePrefixesCount++;

			// The first letter queues a voice clip after 1800 ms. An 800 ms one-shot timer then
			// starts the engine sounds and crash timing, and destroys itself.
			if (_rocketPartsHavePrefixesCount == 1)
			{
				Application.MediaPlayer.DeferredSoundPlay("act6/act6_intro3", 1800);
				var dt = gameObject.AddComponent<DispatcherTimer>();
				dt.IntervalMilliseconds = 800;
				dt.Tick += (sender, args) =>
				{
					Application.MediaPlayer.PlaySoundEffect(EngineStartSound);
					Application.MediaPlayer.PlaySoundEffect(EngineWorkingSound, false, true);
					TrackTimeToCrashAndGrowIgnition();
					Destroy(dt);
				};
				dt.Begin();
			}
			else 
			{
				if (_rocketPartsHavePrefixesCount == 2)
					Application.MediaPlayer.DeferredSoundPlay("act6/act6_reminder2", 1800);

				// The third letter records a success, stops the crash timer, makes all parts
				// draggable and then raises LettersOnPlacesEvent.
				if (_rocketPartsHavePrefixesCount == PartsInRocketCount)
				{
					Application.MediaPlayer.DeferredSoundPlay("act6/act6_intro4", 1800);

					TimeBar.SuccessAttempts++;
					StopCrashTiming();
					foreach(RocketPart part in Parts)
						part.MakeReadyForDragToPlace();

					OnLettersOnPlacesEvent();
				}
			}
		}									

		/// <summary>
		/// Returns the first part whose widened rectangle contains the letter's world position, or
		/// null if none does.
		/// </summary>
		public RocketPart GetRocketPartNearLetterDrop(GameObject letter)
		{
			foreach(var rocketPart in Parts)
				if(rocketPart.ContainsPoint(letter.gameObject.transform.position))
					return rocketPart;
			return null;
		}

		public void StopAssembleVoiceInstruction()
		{
			Application.MediaPlayer.StopSound("act6/act6_intro4");
		}

		private struct CrumbleParameters
		{
			public Vector2 Force;
			public float Torque;
		}
	}
}
