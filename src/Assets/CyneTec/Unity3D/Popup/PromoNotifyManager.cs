using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Popup
{
    /// <summary>
    /// Promo notifications shown as image popups on the active page. Optional ones are shown once;
    /// Required ones each time ShowPopUps is called.
    /// </summary>
    public class PromoNotifyManager : MonoBehaviour
    {
        public List<GameObject> NotificationPrefabs = new List<GameObject>();
        public List<NotifyStatus> Statuses = new List<NotifyStatus>();

        public void ShowPopUps()
        {
            var page = EntryPointBase.NavigationController.ActivPage();
            for (int i = NotificationPrefabs.Count - 1; i >= 0; i--)
            {
                var popUp = page.CreateSimpleImagePopUp(NotificationPrefabs[i]);
                popUp.CancelButton.Click += (sender, args) => EntryPointBase.NavigationController.GoBack();
                if (Statuses[i] == NotifyStatus.Optional)
                {
                    NotificationPrefabs.RemoveAt(i);
                    Statuses.RemoveAt(i);
                }
            }
        }
    }
}
