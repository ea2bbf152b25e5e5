/*
 * Typed settings saved through OptionsProviderBase. Each property pairs one fixed key string with
 * GetValueOrDefault, which supplies a default, and Save. The getters cast the stored object to the
 * property's type, so a value stored under a key with another type would fail the cast. The key
 * strings, not the property names, identify saved data, and several differ from their property
 * names: MagicalForest_HintHandPotFinished reads "Act5_Tutorial2Finished", and
 * FirstLaunchBlackFriday reads "FirstLaunchBlackFriday". Changing a string stops the old saved
 * value from being read. CurrentTimeToCrumble defaults to 25, inside TimeBar's 10..45 range.
 */
using System;

using Assets.CyneTec.Unity3D.LocalStorage;
using UnityEngine;


namespace reading.Scripts 
{
    public class OptionsProvider : OptionsProviderBase
    {
        /// <summary>
        /// Storage key strings; keep them unchanged once released, or saved values under the old
        /// key stop being read.
        /// </summary>
        private const string FirstLaunchName = "FirstLaunchBlackFriday";
        private const string EnableBackgroundMusicName = "EnableBackgroundMusic";
        private const string TutorialIsFinishedName = "TutorialIsFinishedName";
        private const string CurrentWordIndexName = "CurrentWordIndexName";
        private const string ModePassCountName = "ModePassCountName";
        private const string LearnToBlend_PassedLevelsCountToRewardName = "LearnToBlend_PassedLevelsCountToReward";
        private const string TryReading_PassedLevelsCountToRewardName = "TryReading_PassedLevelsCountToReward";
        private const string MakeWords_CurrentRoundName = "MakeWords_CurrentRound";
        private const string MakeWords_PassedLevelsCountToRewardName = "MakeWords_PassedLevelsCountToReward";
        private const string Baseball_PassedLevelsCountToRewardName = "Baseball_PassedLevelsCountToReward";
        private const string Tutorial2FinishedName = "Act5_Tutorial2Finished";
        private const string FireworkIndexName = "Act5_FireworkIndex";
        private const string MagicForest_HintHandFirstTime = "Act5_MagicForestFirstLaunch";
        private const string CurrentTimeToCrumbleName = "CurrentTimeToCrumble";
        private const string RocketHandHintLetterShowedName = "Rocket_TutorialLetterFinished";
        private const string RocketHandHintAssembleShowedName = "Rocket_TutorialAssembleFinished";
        private const string RocketIntroVoicePlayedName = "Rocket_IntroVoicePlayed";
        private const string Rocket_PassedLevelsCountToRewardName = "Rocket_PassedLevelsCountToReward";
        private const string WorkshopHandHintShowedName = "Workshop_TutorialFinished";
        private const string RewardsWasResettedName = "RewardsWasResetted";
        private const string BlueprintsPlayIntroName = "BlueprintsPlayIntro";
        private const string RewardsAssembleInfoName = "RewardsAssembleInfo";
        private const string RewardsGarageListName = "Garage";
        private const string RewardInWorkshopIdName = "RewardInWorkshopID";

        /// <summary>
        /// The first read stores the current time, and later reads return that stored moment.
        /// </summary>
        public DateTime FirstLaunchBlackFriday {
            get {
                if (!ContainsPref(FirstLaunchName))
                    Save(FirstLaunchName, DateTime.Now); 
                return (DateTime)GetValueOrDefault(FirstLaunchName, DateTime.Now);
            }
        }

		/// <summary>
		/// A setting counts as present only when both its value key (PropKey) and its type key
		/// (TypeKey) exist in PlayerPrefs.
		/// </summary>
		private bool ContainsPref(string propertyName)
		{
			var typeName = TypeKey(propertyName);
			return PlayerPrefs.HasKey(PropKey(propertyName)) &&
			       PlayerPrefs.HasKey(typeName);

		}

        /// <summary>
        /// Defaults to true, so music plays until the user turns it off.
        /// </summary>
        public bool EnableBackgroundMusic {
            get { return (bool)GetValueOrDefault(EnableBackgroundMusicName, true); }
            set { Save(EnableBackgroundMusicName, value); }
        }
        
        public bool TutorialIsFinished {
            get { return (bool)GetValueOrDefault(TutorialIsFinishedName, false); }
            set { Save(TutorialIsFinishedName, value); }
        }

        public int CurrentWordIndex {
            get { return (int)GetValueOrDefault(CurrentWordIndexName, 0); }
            set { Save(CurrentWordIndexName, value); }
        }

        public int ModesPassedCount {
            get { return (int)GetValueOrDefault(ModePassCountName, 0); }
            set { Save(ModePassCountName, value); }
        }

        public int LearnToBlend_PassedLevelsCountToReward {
            get { return (int)GetValueOrDefault(LearnToBlend_PassedLevelsCountToRewardName, 0); }
            set { Save(LearnToBlend_PassedLevelsCountToRewardName, value); }
        }

        public int TryReading_PassedLevelsCountToReward {
            get { return (int)GetValueOrDefault(TryReading_PassedLevelsCountToRewardName, 0); }
            set { Save(TryReading_PassedLevelsCountToRewardName, value); }
        }

        public int MakeWords_CurrentRound {
            get { return (int)GetValueOrDefault(MakeWords_CurrentRoundName, 0); }
            set { Save(MakeWords_CurrentRoundName, value); }
        }

        public int MakeWords_PassedLevelsCountToReward {
            get { return (int)GetValueOrDefault(MakeWords_PassedLevelsCountToRewardName, 0); }
            set { Save(MakeWords_PassedLevelsCountToRewardName, value); }
        }

        public int Baseball_PassedLevelsCountToReward {
            get { return (int)GetValueOrDefault(Baseball_PassedLevelsCountToRewardName, 0); }
            set { Save(Baseball_PassedLevelsCountToRewardName, value); }
        }

        /// <summary>
        /// Stored under "Act5_Tutorial2Finished", a key that matches neither this property's name
        /// nor its constant's name.
        /// </summary>
        public bool MagicalForest_HintHandPotFinished
        {
            get { return (bool)GetValueOrDefault(Tutorial2FinishedName, false); }
            set { Save(Tutorial2FinishedName, value); }
        }

        public int FireworkIndex
        {
            get { return (int)GetValueOrDefault(FireworkIndexName, 0); }
            set { Save(FireworkIndexName, value); }
        }

        /// <summary>
        /// Uses the key "Act5_MagicForestFirstLaunch" and defaults to false, so it reads false
        /// until something saves it.
        /// </summary>
        public bool MagicForestFirstLaunch
        {
            get { return (bool)GetValueOrDefault(MagicForest_HintHandFirstTime, false); }
            set { Save(MagicForest_HintHandFirstTime, value); }
        }

        /// <summary>
        /// First-run round length in seconds for TimeBar, which changes it in steps of 5 between 10
        /// and 45 and saves it back here.
        /// </summary>
        public int CurrentTimeToCrumble
        {
            get { return (int)GetValueOrDefault(CurrentTimeToCrumbleName, 25); }
            set { Save(CurrentTimeToCrumbleName, value); }
        }

        public bool RocketHandHintLetterShowedFirstTime
        {
            get { return (bool)GetValueOrDefault(RocketHandHintLetterShowedName, false); }
            set { Save(RocketHandHintLetterShowedName, value); }
        }

        public bool RocketHandHintAssembleShowed
        {
            get { return (bool)GetValueOrDefault(RocketHandHintAssembleShowedName, false); }
            set { Save(RocketHandHintAssembleShowedName, value); }
        }

        public bool RocketIntroVoicePlayed
        {
            get { return (bool)GetValueOrDefault(RocketIntroVoicePlayedName, false); }
            set { Save(RocketIntroVoicePlayedName, value); }
        }

        public int Rocket_PassedLevelsCountToReward
        {
            get { return (int)GetValueOrDefault(Rocket_PassedLevelsCountToRewardName, 0); }
            set { Save(Rocket_PassedLevelsCountToRewardName, value); }
        }

        public bool WorkshopHandHintShowed
        {
            get { return (bool)GetValueOrDefault(WorkshopHandHintShowedName, false); }
            set { Save(WorkshopHandHintShowedName, value); }
        }

        public bool RewardsWasResetted
        {
            get { return (bool)GetValueOrDefault(RewardsWasResettedName, false); }
            set { Save(RewardsWasResettedName, value); }
        }

        /// <summary>
        /// Defaults to true, unlike most flags here, so the intro is on until saved as false.
        /// </summary>
        public bool BlueprintsPlayIntro
        {
            get { return (bool)GetValueOrDefault(BlueprintsPlayIntroName, true); }
            set { Save(BlueprintsPlayIntroName, value); }
        }

        /// <summary>
        /// Text settings default to null when nothing has been saved.
        /// </summary>
        public string RewardsAssembleInfo
        {
            get { return (string)GetValueOrDefault(RewardsAssembleInfoName, null); }
            set { Save(RewardsAssembleInfoName, value); }
        }

        public string RewardsGarageList
        {
            get { return (string)GetValueOrDefault(RewardsGarageListName, null); }
            set { Save(RewardsGarageListName, value); }
        }

        public string RewardInWorkshopId
        {
            get { return (string)GetValueOrDefault(RewardInWorkshopIdName, null); }
            set { Save(RewardInWorkshopIdName, value); }
        }
    }
}
