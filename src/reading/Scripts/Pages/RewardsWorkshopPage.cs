/*
 * Shows the reward currently in the workshop and handles attaching a newly earned part to it.
 * OnNavigatedTo stores the enter arguments, and OnNavigatedToCompleted then either prompts the
 * child to attach _newPartId or plays a "part already exists" line and goes back. When the Reward
 * component reports the target part attached, the part is recorded, an analytics event is logged,
 * and a voice line plays. After that line the page goes to the garage if the reward is now
 * assembled, otherwise it goes back.
 */
using System;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Pages;
using reading.Scripts.Models.Rewards;
using UnityEngine;

namespace reading.Scripts.Pages
{
    public class RewardsWorkshopPage:RewardablePageBase
    {
        /// <summary>
        /// Set in OnNavigatedTo and read in OnNavigatedToCompleted, so that call order is required.
        /// </summary>
        private WorkshopEnterArgs _enterArgs;
        /// <summary>
        /// Set in OnNavigatedToCompleted and read by the attach handler subscribed in Awake.
        /// </summary>
        private string _newPartId;
        #region Reward borrowed from RewardsGaragePage
        public PageBase GaragePage;
        public Reward Reward = null;
        #endregion

        private RewardsDataManager _dataSource;

        public AudioClip NewPieceBefore;
        public AudioClip NewPieceAfter;

        protected override void Awake()
        {
            // The attach handler is subscribed once here, before base.Awake.
            Reward.HideTargetPart();
            _dataSource = RewardsDataManager.Instance;
            Reward.TargetPartAttached += (sender, args) =>
                                         {
                                             Debug.Log("Reward: Part attached");
                                             // Guards against recording the same part twice if
                                             // attach fires again.
                                             if (!_dataSource.RewardInWorkshop.PartAlreadyInstalled(_newPartId))
                                             {
                                                 _dataSource.AttachNewPart(_newPartId);
                                             }
                                             // The serial index is zero-based, hence the +1. For
                                             // example, index 0 and part "4" give
                                             // "reward_#1_piece_#4_installed".
                                             int rewardSerialNumber = _dataSource.SerialIndexOfReward(_dataSource.RewardInWorkshop.Id);
                                             FlurryAgent.Instance.logEvent("reward_#" + (rewardSerialNumber + 1) + "_piece_#" + _newPartId + "_installed");
                                             UpdateView();
                                             // The id and assembled flag are captured now, so the
                                             // delayed callback acts on the state right after this
                                             // attach.
                                             string addedRewardId = _dataSource.RewardInWorkshop.Id;
                                             bool rewardWasAssembled = _dataSource.RewardInWorkshop.Assembled;
                                             Application.MediaPlayer.PlaySoundEffect(NewPieceAfter);
                                             // The clip name uses the installed count after
                                             // attaching. For example, 3 gives
                                             // "rewards/Voice_rewards_newPiece[3]_after". Its
                                             // completion callback chooses the next navigation.
                                             Application.MediaPlayer.DeferredSoundPlay(string.Format("rewards/Voice_rewards_newPiece[{0}]_after",_dataSource.RewardInWorkshop.InstalledPartsCount), 500, wasMade: () => OnSoundFinished(rewardWasAssembled, addedRewardId), canBeStopped:true);
                                         };
            base.Awake();
        }

        void UpdateView()
        {
            Reward.HideTargetPart();
            Reward.DrawPieces("-1");
        }

        void OnSoundFinished(bool assembled, string addedRewardId)
        {
            if (assembled)
            {
                Debug.Log("RewardWorkshopPage: Reward assembled. Go to Garage");
                    // An assembled reward leaves for the garage after 0.25 s. Otherwise the page
                    // goes back after 1 s.
                    GoToGarage(addedRewardId);
            }
            else
                gameObject.PerformAfterDelay(EntryPointBase.NavigationController.GoBack, TimeSpan.FromSeconds(1));
        }

        void GoToGarage(string assembledRewardId)
        {
                gameObject.PerformAfterDelay(() => SpecialNavigateToGaragePage(assembledRewardId), TimeSpan.FromSeconds(0.25));
        }

        void SpecialNavigateToGaragePage(string assembledRewardId)
        {
            // Opens the garage in new-toy mode with the reward id, then drops the stack entry
            // below the top and points the index at the top.
            EntryPointBase.NavigationController.NavitageTo(GaragePage, new GarageEnterArgs()
                                                                         {
                                                                             EnterMode = GarageEnterArgs.GarageEnterMode.NewToyAppearingMode,
                                                                             ToyData = assembledRewardId
                                                                         });
            NavigationControllerBase.Pages.RemoveAt(NavigationControllerBase.Pages.Count - 2);
            NavigationControllerBase.CurrentPageIndex = NavigationControllerBase.Pages.Count - 1;
        }

        public override void OnNavigatedTo(object arg)
        {
            Application.MediaPlayer.PlayBackgroundMusicIfEnabled();
            Application.MediaPlayer.MakeBackgroundMusicQuiet();
            _enterArgs = arg as WorkshopEnterArgs;
            // Any argument that is not a WorkshopEnterArgs gets defaults with NeedToBeAttached
            // false, which leads to the "already exists" branch.
            if (_enterArgs == null)
                _enterArgs = new WorkshopEnterArgs
                             {
                                 Activity = null,
                                 NeedToBeAttached = false,
                             };
            base.OnNavigatedTo(arg);
        }

        public override void OnNavigatedToCompleted()
        {
            var reward = _dataSource.RewardInWorkshop;
            // Returns before base.OnNavigatedToCompleted when there is no reward in the workshop.
            if (reward == null)
                return;
            _newPartId = _enterArgs.NewPartId;
            if (_enterArgs.NeedToBeAttached)
            {
                Reward.HideTargetPart();
                gameObject.PerformAfterDelay(() =>
                {
                    Application.MediaPlayer.PlaySoundEffect(NewPieceBefore);
                    // The "before" clip uses the installed count before the new part is attached.
                    Application.MediaPlayer.DeferredSoundPlay("rewards/Voice_rewards_newPiece[" + _dataSource.RewardInWorkshop.InstalledPartsCount + "]_before", 500);
                }, TimeSpan.FromSeconds(1));
                Reward.DrawReward(reward, true, _newPartId);
            }
            else
            {
                // Plays the "already exists" line after 1 s, then goes back 1 s after it finishes.
                gameObject.PerformAfterDelay(() => Application.MediaPlayer.PlaySound("rewards/rewards_partAlreadyExist",
                                                                                     () =>
                                                                                     gameObject.PerformAfterDelay(
                                                                                         EntryPointBase.NavigationController.GoBack,
                                                                                         TimeSpan.FromSeconds(1))),
                                             TimeSpan.FromSeconds(1));
                Reward.DrawReward(reward, false, "-1");
            }
            base.OnNavigatedToCompleted();
        }

        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            CancelAllAnimations();
            Reward.StopHindHand();
            Reward.HideTargetPart();
            Reward.UnloadTextures();
            Application.MediaPlayer.StopAllSounds();
            Application.MediaPlayer.StopAllSoundEffects();
            Application.MediaPlayer.Clear();
        }

        private void CancelAllAnimations()
        {
            // Destroys every Storyboard component on the page object, not only ones this class
            // added.
            var sb = gameObject.GetComponents<Assets.CyneTec.Unity3D.Animations.Storyboard>();
            foreach (var storyboard in sb)
            {
                Destroy(storyboard);
            }
        }
    }

    /// <summary>
    /// Of these properties, the workshop page reads only NeedToBeAttached and NewPartId.
    /// </summary>
    public class WorkshopEnterArgs
    {
        public PageBase Activity { get; set; }
        public bool NeedToBeAttached { get; set; }
        public RewardModel RewardInWorkshop { get; set; }
        public string NewPartId { get; set; }
    }
}
