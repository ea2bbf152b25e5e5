/*
 * Holds one play mode's settings and keeps a static list of modes together with the current one.
 * Setting CurrentModeType looks up the matching entry in Modes, so Modes must be assigned first.
 * When no entry matches, CurrentMode becomes null. NextMode steps through the modes in list order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace reading.Scripts.Models.LearnToBlend
{
	public class Mode
	{
		public ModeType ModeType;

		public AudioClip SoundEffectOnMoving;

		public bool IsAudioClipLooped;

		public string HintVoiceName;

		public System.Action BridgeCrossedAction;

		public System.Action AfterTommyPressedAction;

		public bool SayLettersSeparated;

		public string AnimationName;

		public int AnimationDuration;

		public static List<Mode> Modes;

		public static Mode CurrentMode { get; private set; }

		private static ModeType _currentModeType;

		public static ModeType CurrentModeType
		{
			get
			{
				return _currentModeType;
			}
			set
			{
				_currentModeType = value;

				CurrentMode = Modes.Find(m => m.ModeType == _currentModeType);
			}
		}

		/// <summary>
		/// With three modes and the current one at index 2, this returns Modes[0] when enableCycle
		/// is true and null otherwise. If CurrentMode is not in the list, IndexOf gives -1 and
		/// Modes[0] is returned.
		/// </summary>
		public static Mode NextMode(bool enableCycle = false)
		{
			var index = Modes.IndexOf(CurrentMode);

			if (index >= Modes.Count - 1)
			{
				return enableCycle ? Modes[0] : null;
			}

			return Modes[index + 1];
		}
	}
}
