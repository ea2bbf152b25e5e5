using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Popup;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
    /// <summary>
    /// A screen of the game. The navigation controller shows it and calls the OnNavigated hooks;
    /// popups opened on it stay in PopUps until the navigation controller's GoBack closes them.
    /// </summary>
    public class PageBase : MonoBehaviour
    {
        public List<GameObject> PopUps { get; } = new List<GameObject>();

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        /// <summary>Called before the page is shown, with the argument given to NavitageTo.</summary>
        public virtual void OnNavigatedTo(object arg)
        {
        }

        public virtual void OnNavigatedToCompleted()
        {
        }

        /// <summary>Called before the page is hidden; its popups close with it.</summary>
        public virtual void OnNavigatedFrom()
        {
            while (PopUps.Count > 0) ClosePopUp();
        }

        public virtual void OnNavigatedFromCompleted()
        {
        }

        /// <summary>Opens a text popup from the application's popup prefab on this page.</summary>
        public TextPopUp CreatePopUp()
        {
            return AddPopUp(EntryPointBase.Current.TextPopUpPrefab).GetComponent<TextPopUp>();
        }

        public SimpleImagePopUp CreateSimpleImagePopUp(GameObject prefab)
        {
            return AddPopUp(prefab).GetComponent<SimpleImagePopUp>();
        }

        public void ClosePopUp()
        {
            var popUp = PopUps[PopUps.Count - 1];
            PopUps.RemoveAt(PopUps.Count - 1);
            Destroy(popUp);
        }

        private GameObject AddPopUp(GameObject prefab)
        {
            var popUp = global::NGUI.Scripts.Internal.NGUITools.AddChild(gameObject, prefab);
            PopUps.Add(popUp);
            return popUp;
        }
    }
}
