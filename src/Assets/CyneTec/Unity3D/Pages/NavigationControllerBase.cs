using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.NGUI.Pages;

namespace Assets.CyneTec.Unity3D.Pages
{
    /// <summary>
    /// The page stack. Pages[0] is the bottom page and Pages[CurrentPageIndex] the one shown.
    /// Navigating changes the stack at once, so callers can edit it right after a call; the page
    /// transition (OnNavigatedFrom, hiding and showing, OnNavigatedTo and the Completed hooks) runs
    /// in the next frame, when the entry point calls ShowPendingPages.
    /// </summary>
    public class NavigationControllerBase
    {
        public static List<PageBase> Pages = new List<PageBase>();
        public static int CurrentPageIndex = -1;

        private readonly Queue<Action> _pendingTransitions = new Queue<Action>();

        public NavigationControllerBase()
        {
            Pages = new List<PageBase>();
            CurrentPageIndex = -1;
        }

        public PageBase ActivPage()
        {
            return CurrentPageIndex >= 0 && CurrentPageIndex < Pages.Count ? Pages[CurrentPageIndex] : null;
        }

        public void NavitageTo(PageBase page, object arg = null)
        {
            var from = ActivPage();
            Pages.Add(page);
            CurrentPageIndex = Pages.Count - 1;
            _pendingTransitions.Enqueue(() => Show(from, page, arg));
        }

        /// <summary>Closes the active page's newest popup at once, or else returns to the page beneath.</summary>
        public void GoBack()
        {
            var from = ActivPage();
            if (from == null) return;
            if (from.PopUps.Count > 0)
            {
                from.ClosePopUp();
                return;
            }
            if (CurrentPageIndex == 0) return;
            Pages.RemoveAt(CurrentPageIndex);
            CurrentPageIndex--;
            var to = ActivPage();
            _pendingTransitions.Enqueue(() => Show(from, to, null));
        }

        /// <summary>Runs the page transitions asked for since the last frame, in order.</summary>
        public void ShowPendingPages()
        {
            while (_pendingTransitions.Count > 0) _pendingTransitions.Dequeue()();
        }

        private static void Show(PageBase from, PageBase to, object arg)
        {
            if (from != null) from.OnNavigatedFrom();
            if (from != null && from != to) from.gameObject.SetActive(false);
            to.gameObject.SetActive(true);
            UnityEngine.Debug.Log("Page: " + to.name);
            to.OnNavigatedTo(arg);
            if (from != null) from.OnNavigatedFromCompleted();
            to.OnNavigatedToCompleted();
        }
    }
}
