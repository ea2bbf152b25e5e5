/*
 * Central table of sound names used as string keys, grouped by activity, each a folder-style path
 * such as act4/ or rewards/ followed by a clip name. Most entries are compile-time constants; the
 * Prefix and Format entries are fragments completed with a word or number, and the three arrays
 * hold name sequences. The values must match the stored clip names exactly, spaces and spelling
 * included.
 */
namespace reading.Scripts
{
    public static class SoundName
    {
        public const string ClickEffect = "click1";
        /// <summary>
        /// Ends in an underscore, so a word is appended directly: with "cat" the key becomes
        /// "shared/act4_5_6_word_cat".
        /// </summary>
        public const string SharedWordsPrefix = "shared/act4_5_6_word_";
        //Baseball game
        public static readonly string[] BaseballIntroVoicesToFindSequence = { BaseballReminderVoiceToFind, "act4/act4_intro4" };
        public const string BaseballWrongBallEffect = "act4/wrong_ball";
        public const string BaseballBatSwingEffect = "act4/baseball_bat_swing";
        public const string BaseballBatHitEffect = "act4/baseball_bat_hit";
        public const string BaseballTommyWalksEffect = "act4/baseball_turtle_walk";
        /// <summary>
        /// Rooted at SoundEffects/ instead of act4/, unlike the other baseball effects.
        /// </summary>
        public const string BaseballKidsCheeringEffect = "SoundEffects/act4/kids_cheering";
        public const string BaseballIntroFinishRound = "act4/act4_intro_finish_round";
        /// <summary>
        /// Used by BaseballIntroVoicesToFindSequence above; as a const its value is available even
        /// though the array is declared first, but as a static readonly field it would still be
        /// null when that array is built.
        /// </summary>
        public const string BaseballReminderVoiceToFind = "act4/act4_intro2";
        public const string BaseballFirstIntro = "act4/act4_intro1";
        public const string BaseballShootEffect = "act4/baseball_shoot";
        //Learn to blend
        public static readonly string[] LearnToBlendTutorialCaneSoundLine = { "act1/Intro_first", "act1/Intro_cane" };
        /// <summary>
        /// Single names, whereas LearnToBlendTutorialCaneSoundLine above is a two-name sequence
        /// beginning with Intro_first.
        /// </summary>
        public const string LearnToBlendTutorialSneakers = "act1/Intro_sneakers";
        public const string LearnToBlendTutorialSkate = "act1/Intro_skateboard";
        public const string LearnToBlendLetsGo = "act1/Hint_LetsGo";
        public const string LearnToBlendGreat = "act1/phrase11_great";
        /// <summary>
        /// Although placed among the learn-to-blend names, this is the rocket intro sequence; its
        /// second entry repeats the literal of RocketIntro2, so editing one leaves the other
        /// unchanged.
        /// </summary>
        public static readonly string[] RocketIntroSoundLine = { "act6/act6_intro1", "act6/act6_intro2" };
        public const string LearnToBlendTapOnTommyHint = "act1/hint_tapOnTommy";
        public const string LearnToBlendTapOnSkateHint = "act1/hint_tapOnSkateboard";
        public const string LearnToBlendTapOnSneakersHint = "act1/Hint_tapOnTheSneakers";
        public const string LearnToBlendTapOnStickHint = "act1/hint_tapOnWalkingStick";
        /// <summary>
        /// Folder prefix ending in a slash, so a clip name is appended directly.
        /// </summary>
        public const string LearnToBlendPrefix = "act1/";
        public const string LearnToBlendSkateSuffix = "_scate_audio";
        public const string LearnToBlendPlaneEffect = "act1/plane";
        public const string LearnToBlendPlaneAwayEffect = "act1/palne_away";
        /// <summary>
        /// Shares the shared/act4_5_6_ root with SharedWordsPrefix but ends in sound_ instead of
        /// word_.
        /// </summary>
        public const string MagicForestFirstPartPrefix = "shared/act4_5_6_sound_";
        public const string MagicForestIncorrectPrefix = "act5/act5_intro_inc";
        public const string MagicForestWordFamilyPrefix = "act5/act5_family_";
        public const string MagicForestIntro1 = "act5/act5_intro1";
        public const string MagicForestIntro2 = "act5/act5_intro2";
        public const string MagicForestIntro3A = "act5/act5_intro3a";
        public const string MagicForestIntro3B = "act5/act5_intro3b";
        public const string MagicForestIntro5 = "act5/act5_intro5";
        public const string MagicForestIntro6 = "act5/act5_intro6";
        public const string MagicForestIntro7 = "act5/act5_intro7";
        public const string MagicForestIntroL = "act5/act5_intro_L";
        public const string MagicForestPourBowlsPrefix = "act5/act5_A";
        public const string MagicForestStonesRotatingEffect = "SoundEffects/act5/stones_with_letters_rotating";
        /// <summary>
        /// Contains a space, and any lookup key has to match it character for character.
        /// </summary>
        public const string MagicForestCauldronMixingEffect = "act5/cauldron mixing";
        public const string MagicForestTurtleWizardEffect = "act5/turtle_wizard_appears";
        public const string GarageRoomGarageHint = "rewards/Hint_roomGarage";
        public const string GarageRoomBackyardHint = "rewards/Hint_roomBackyard";
        public const string GarageAssembledAll = "rewards/Garage_AssembledAll";
        public const string GarageIntro = "rewards/Intro_garage";
        public const string GarageTommyWavesEffect = "rewards/Garage_Tommy_Waves"; 
        public const string GarageTommyThumbsUp1Effect = "rewards/Garage_thumbs_up1";
        public const string GarageTommyThumbsUp2Effect = "rewards/Garage_thumbs_up2";
        public const string GarageToyAppearingEffect = "rewards/Garage_Toy_appearing";
        public const string SelectToySelectAgain = "rewards/SelectToysAgain";
        public const string SelectToySelectFirstToy = "rewards/Intro_selectToys_before_t1";
        public const string SelectToyIntroBeforeV1 = "rewards/Intro_selectToys_before_v1";
        /// <summary>
        /// SelectToyIntroBeforeV1 above equals this prefix plus "1", so a numbered variant is this
        /// prefix followed by its number.
        /// </summary>
        public const string SelectToyIntroBeforePrefix = "rewards/Intro_selectToys_before_v";
        
        public const string WorkshopPartAlreadyExist = "rewards/rewards_partAlreadyExist";

        /// <summary>
        /// A composite format string: string.Format with 2 yields
        /// "rewards/Voice_rewards_newPiece[2]_after"; the square brackets are literal and only
        /// braces would need doubling.
        /// </summary>
        public const string WorkshopAfterPieceInstalledFormat = "rewards/Voice_rewards_newPiece[{0}]_after";
        public const string WorkshopBeforePieceInstallFormat = "rewards/Voice_rewards_newPiece[{0}]_before";
        public const string TryReadingWordHeadPrefix = "act2/word_head_";
        public const string TryReadingWordHelmetsPrefix = "act2/word_helmet_";
        public const string TryReadingFirstIntro = "act2/phrase_skate_1";
        public const string TryReadingHelmetsIntro = "act2/phrase_skate_3";
        /// <summary>
        /// Equals IncorrectSoundPrefix plus "4", one fixed variant of the numbered try-again
        /// sounds.
        /// </summary>
        public const string RocketIncorrect = "Unsuccess/try_again_4";
        public const string RocketIntro3 = "act6/act6_intro3";
        public const string RocketReminder2 = "act6/act6_reminder2";
        public const string RocketCanAssemble = "act6/act6_intro4";
        public const string RocketIntro2 = "act6/act6_intro2";
        public const string MakeWordsIntro = "act3/makewords";
        public const string MakeWordsPaperEffect = "act3/paper page";
        /// <summary>
        /// Ends without an underscore, so a suffix appended gives keys such as
        /// "Complements/correct3".
        /// </summary>
        public const string ComplementsPrefix = "Complements/correct";
        public const string IncorrectSoundPrefix = "Unsuccess/try_again_";
    }
}
