using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using UnityEngine;

namespace reading.Scripts.Models.Rewards
{
    /// <summary>
    /// An activity's button on the game menu. Its checkmark shows that every reward piece of the
    /// activity is installed on the current toy; a tap opens the activity, or the full-version
    /// promo for an activity locked in the lite build.
    /// </summary>
    public class GameButton : MonoBehaviour
    {
        public GameObject Checkmark;
        public PageBase ActivityPage;
        public bool LockedInLite;

        public void DrawCheckmark()
        {
            var reward = RewardsDataManager.Instance.CurrentReward;
            var pieces = reward == null || IsLocked ? null : RewardsAndActivitiesRelations.GetPieceIdByActivity(ActivityPage.GetType());
            Checkmark.SetActive(pieces != null && pieces.All(reward.PartAlreadyInstalled));
        }

        private bool IsLocked
        {
            get { return LockedInLite && !((Application) EntryPointBase.Current).IsFullVersion; }
        }

        private void OnClick()
        {
            if (IsLocked)
                ((Application) EntryPointBase.Current).ShowFullVersionPromo(EntryPointBase.NavigationController.ActivPage());
            else
                EntryPointBase.NavigationController.NavitageTo(ActivityPage);
        }
    }
}
