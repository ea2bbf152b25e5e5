/*
 * Serves as the base for activity pages that count solved levels toward reward pieces, show that
 * progress on a star bar, and open the workshop page when a cycle of PassedLevelsForReward levels
 * ends. Subclasses provide persistence through GetPassedLevelsCount and SavePassedLevelsCount.
 * After each solved level they call IncreasePassedLevelCount, TryGiveRewardPiece and
 * AnimateUpdateProgressBar, then check NeedShowAchivement before calling ShowAchievement.
 * GetPieceId returns "-1" when this activity has no piece left to give. In that reminder mode the
 * workshop opens without a new part, and reminders are limited per workshop reward. The page stack
 * is trimmed after the workshop opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.ProgressTools;
using Assets.CyneTec.Unity3D.Timer;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using reading.Scripts.Models.Rewards;
using Application = reading.Scripts.Application;
using NavigationControllerBase = Assets.CyneTec.Unity3D.Pages.NavigationControllerBase;

namespace reading.Scripts.Pages {
    [ExecuteInEditMode]
    public abstract class RewardablePageBase : PageBase {
        public UIWidget HomeButton;
        public ProgressBar ProgressBar;

        /// <summary>
        /// Levels per reward cycle; with AutoAdjustProgressBar set, this is also the number of
        /// progress bar items.
        /// </summary>
        [SerializeField] protected int PassedLevelsForReward = 1;
        [SerializeField] private bool AutoAdjustProgressBar = true;

        /// <summary>
        /// The defaults read zero and save nothing; subclasses replace them before base.Awake runs.
        /// </summary>
        protected Func<int> GetPassedLevelsCount = () => 0;
        protected Action<int> SavePassedLevelsCount = passedCount => { };

        private bool _firstUpdate = true;
        private DispatcherTimer _newStarDispatcherTimer;

        private bool _needTrackProgress = true;

        private RewardModel _lastModelInWorkshop;
        /// <summary>
        /// Reminders already shown for _lastModelInWorkshop; reset to zero when the workshop reward
        /// changes.
        /// </summary>
        private int _areadyGotRemindersCount = 0;
        /// <summary>
        /// Cached result of GetPieceId, refreshed by TryGiveRewardPiece and NeedTrackProgress.
        /// </summary>
        private string _pieceId;
        protected int PassedLevelsCount { get; private set; }

        public UIButtonSimple CheatButton;

        public void WinReward() {
            TryGiveRewardPiece();
            // A finished cycle has given the piece already.
            if (!NeedToShowAttachPiece && _pieceId != "-1") {
                GiveRewardPiece();
                NeedToShowAttachPiece = true;
            }
            ((Application) EntryPointBase.Current).ShowWorkshopPage(new WorkshopEnterArgs {Activity = this,NeedToBeAttached = NeedToShowAttachPiece,NewPartId = _pieceId});
            
            // With no piece left, the entry second from the end of the page list is removed and
            // the current index is stepped back to match.
            if (GetPieceId() == "-1")
            {
                NavigationControllerBase.Pages.RemoveAt(NavigationControllerBase.Pages.Count - 2);
                NavigationControllerBase.CurrentPageIndex--;
            }
            // An assembled workshop reward trims the stack down to the first and last pages.
            if (RewardsDataManager.Instance.RewardInWorkshop != null && RewardsDataManager.Instance.RewardInWorkshop.Assembled)
            {
                RemovePagesToMain();
            }
        }

        protected override void Awake() {
            base.Awake();

            // The saved count is read only here, so a subclass must set its delegates before
            // calling base.Awake.
            PassedLevelsCount = GetPassedLevelsCount();

            if (!CheatButton) {
                return;
            }
            CheatButton.Click += (sender, args) => WinReward();
        }

        protected override void Start() {
            base.Start();
            if (AutoAdjustProgressBar && ProgressBar != null) {
                ProgressBar.ItemsCount = PassedLevelsForReward;
            }
        }

        protected override void Update() {
            base.Update();

            // Progress items are drawn once, on the first frame that has a progress bar.
            if (_firstUpdate && ProgressBar != null) {
                ProgressBar.DrawProgressItems();
                _firstUpdate = false;
            }
        }

        protected void IncreasePassedLevelCount() {
            // Pages that are not tracking progress leave both the count and its saved value
            // untouched.
            if (!_needTrackProgress) return;

            ++PassedLevelsCount;
            SavePassedLevelsCount(PassedLevelsCount);
            // The count resets on reaching int.MaxValue so the next increment cannot overflow.
            if (PassedLevelsCount == int.MaxValue) {
                ResetPassedLevels();
            }
        }

        protected void TryGiveRewardPiece() {
            // NeedToShowAttachPiece is cleared on every call, so it is true afterward only if this
            // call gave a piece.
            RewardsDataManager.Instance.RewardInWorkshop = RewardsDataManager.Instance.CurrentReward;
             _pieceId = GetPieceId();
            NeedToShowAttachPiece = false;
            if (NeedGiveAchievement) {

                GiveRewardPiece();
                NeedToShowAttachPiece = true;
            }
        }

        public override void OnNavigatedTo(object arg) {
            base.OnNavigatedTo(arg);

            _needTrackProgress = NeedTrackProgress();
            // A cycle finished on the last visit starts over: with 5 per reward, a saved count of
            // 5 becomes 0 and the bar opens empty.
            if (CycleFinished || !_needTrackProgress) {
                ResetPassedLevels();
            }

            if (ProgressBar != null) {
                ProgressBar.gameObject.SetActive(_needTrackProgress);
                UpdateProgressBar();
            }
        }

        /// <summary>
        /// Returns false without a bar or current reward, and in reminder mode once one reminder
        /// has been shown; it also refreshes _pieceId.
        /// </summary>
        protected bool NeedTrackProgress() {
            if (ProgressBar == null) return false;

            if (RewardsDataManager.Instance.CurrentReward == null)
                return false;

            _pieceId = GetPieceId();
            bool reminderMode = _pieceId == "-1";

            if (reminderMode && _areadyGotRemindersCount >= 1)
                return false;

            return true;
        }

        public override void OnNavigatedFrom() {
            Destroy(_newStarDispatcherTimer);
            base.OnNavigatedFrom();
        }

        protected void ResetPassedLevels() {
            PassedLevelsCount = 0;
            SavePassedLevelsCount(PassedLevelsCount);
        }

        /// <summary>
        /// True only when there is a current reward, a piece left to give and the count ends a
        /// cycle.
        /// </summary>
        protected virtual bool NeedGiveAchievement {
            get {
                if (RewardsDataManager.Instance.CurrentReward == null) {
                    Debug.Log(" Rewardable Page Base - No rewards is Workshop");
                    return false;
                }
                if (_pieceId == "-1") return false;
                if (string.IsNullOrEmpty(_pieceId) || _pieceId == "-1")
                    return false;
                return CycleFinished && _pieceId != "-1";
            }
        }

        /// <summary>
        /// Returns the first of this activity type's pieces, in list order, not yet installed on
        /// the current reward; "-1" when there is no current reward or every piece is installed.
        /// </summary>
        public string GetPieceId()
        {
            var allPieces = RewardsAndActivitiesRelations.GetPieceIdByActivity(GetType());
            if (RewardsDataManager.Instance.CurrentReward == null)
            {
                 return "-1";
            }
            
               
            foreach (var piece in allPieces) {
                if ((!RewardsDataManager.Instance.CurrentReward.PartAlreadyInstalled(piece))) {
                    return piece;
                }
            }
            
            return "-1";
        }

        /// <summary>
        /// Attaches the piece and logs it with a 1-based reward index; an assembled reward then
        /// moves to the garage, leaves the workshop, and the page stack is trimmed.
        /// </summary>
        private void GiveRewardPiece() {
            RewardsDataManager.Instance.AttachNewPart(_pieceId);

            int serialIndex = RewardsDataManager.Instance.SerialIndexOfReward(RewardsDataManager.Instance.CurrentReward.Id);
            FlurryAgent.Instance.logEvent("reward_#" + (serialIndex + 1) + "_piece_#" + _pieceId + "_received");

            if (RewardsDataManager.Instance.CurrentReward.Assembled) {
                RewardsDataManager.Instance.AddCurrentToyToGarage();
                FlurryAgent.Instance.logEvent("reward_#" + (serialIndex + 1) + "_assembled");
                RewardsDataManager.Instance.RemoveRewardFromWorkshop();
                RemovePagesToMain();
            }
        }

        private bool NeedToShowAttachPiece { get; set; }

        /// <summary>
        /// True only when a cycle has just finished and CanShowAchievement allows it.
        /// </summary>
        protected virtual bool NeedShowAchivement {
            get {
                if (!CanShowAchievement) return false;
                
                if (CycleFinished) {
                    return true;
                }
                
                return false;
            }
        }

        /// <summary>
        /// With 3 per reward, counts 3 and 6 finish a cycle, while 0 and 4 do not.
        /// </summary>
        private bool CycleFinished {
            get { return PassedLevelsCount % PassedLevelsForReward == 0 && PassedLevelsCount > 0; }
        }

        /// <summary>
        /// This getter has side effects: a new workshop reward becomes _lastModelInWorkshop with
        /// its reminder count reset, and the same reward blocks once one reminder has been shown.
        /// </summary>
        private bool CanShowAchievement
        {
            get
            {
                if (RewardsDataManager.Instance.RewardInWorkshop == null){
                    Debug.Log(" Rewardable Page Base - No rewards is Workshop");
                    return false;
                }
                if (_lastModelInWorkshop == RewardsDataManager.Instance.RewardInWorkshop)
                {
                    if (_areadyGotRemindersCount >= 1)
                        return false;
                }
                else
                {
                    _lastModelInWorkshop = RewardsDataManager.Instance.RewardInWorkshop;
                    _areadyGotRemindersCount = 0;
                }
                return true;
            }
        }

        protected virtual bool ShowAchievement() {
            
            
            ((Application) EntryPointBase.Current).ShowWorkshopPage(new WorkshopEnterArgs {Activity = this,NeedToBeAttached = NeedToShowAttachPiece,NewPartId = _pieceId});
            
            // Trims the page stack just as WinReward does.
            if (GetPieceId() == "-1")
            {
                NavigationControllerBase.Pages.RemoveAt(NavigationControllerBase.Pages.Count - 2);
                NavigationControllerBase.CurrentPageIndex--;
            }
            if (RewardsDataManager.Instance.RewardInWorkshop != null && RewardsDataManager.Instance.RewardInWorkshop.Assembled)
            {
                RemovePagesToMain();
            }

            // Reminder path: logs the already-received event and counts the reminder, which then
            // turns off tracking and further reminders for this reward.
            if (!NeedToShowAttachPiece) {
                int serialIndex = RewardsDataManager.Instance.SerialIndexOfReward(RewardsDataManager.Instance.RewardInWorkshop.Id);
                FlurryAgent.Instance.logEvent("reward_#" + (serialIndex + 1) + "_piece_#" + _pieceId + "_already_received");
                _areadyGotRemindersCount++;
            }

            return true;
        }

        /// <summary>
        /// Keeps the first and last pages: for [A,B,C,D,E] it removes D, C and B, leaving [A,E]
        /// with current index 1.
        /// </summary>
        private void RemovePagesToMain() {
            for (int i = NavigationControllerBase.Pages.Count - 2; i >= 1; i--) {
                NavigationControllerBase.Pages.RemoveAt(i);
            }
            NavigationControllerBase.CurrentPageIndex = NavigationControllerBase.Pages.Count - 1;
        }

        protected void MakeNavigationButtonColorful() {
            // HomeButton must be a UISprite for the sprite casts here and in
            // MakeNavigationButtonGray.
            HomeButton.GetComponent<Collider>().enabled = true;
            ((UISprite) HomeButton).spriteName = "button_home";
            HomeButton.alpha = 1f;
        }

        protected void MakeNavigationButtonGray() {
            HomeButton.GetComponent<Collider>().enabled = false;
            ((UISprite) HomeButton).spriteName = "button_home_gray";
            HomeButton.alpha = 0.8f;
        }

        protected void AnimateUpdateProgressBar(Action callback, TimeSpan delay) {
            // When not tracking, the callback runs at once without a bar update, so the caller's
            // flow, such as moving to the next task, still continues.
            if (!_needTrackProgress) {
                if (callback != null) {
                    callback();
                }
                Debug.LogWarning("Progress bar is not assinged!", gameObject);
                return;
            }
            StartCoroutine(UpdateWithDelay(callback, true, delay));
        }

        private void UpdateProgressBar() {
            if (!_needTrackProgress) {
                Debug.LogWarning("Progress bar is not assinged!", gameObject);
                return;
            }
            StartCoroutine(UpdateWithDelay(null, false, TimeSpan.Zero));
        }

        private IEnumerator UpdateWithDelay(Action callback, bool animateNewStars, TimeSpan delay) {
            yield return new WaitForSeconds((float) delay.TotalSeconds);

            float progress;
            if (CycleFinished) {
                progress = 1;
            }
            else {
                // With 3 per reward and a count of 4, progress is 1/3; a finished cycle shows a
                // full bar instead of zero.
                progress = ((float) (PassedLevelsCount%PassedLevelsForReward))/PassedLevelsForReward;
            }
            ProgressBar.FillProgress(progress, animateNewStars);

            // The callback fires once, 1.28 seconds later, which leaves time for the star
            // animation. An earlier update's timer is destroyed here, the last one in
            // OnNavigatedFrom.
            Destroy(_newStarDispatcherTimer);
            _newStarDispatcherTimer = gameObject.AddComponent<DispatcherTimer>();
            _newStarDispatcherTimer.Interval = TimeSpan.FromSeconds(1.28);
            _newStarDispatcherTimer.Begin();
            _newStarDispatcherTimer.Tick += (sender, args) => {
                if (callback != null) {
                    callback();
                }
            };
        }
    }
}
