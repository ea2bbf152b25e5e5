using System.Collections.Generic;
using Assets.CyneTec.Unity3D.NGUI.Pages;

namespace Assets.CyneTec.Unity3D.Pages
{
    /// <summary>
    /// The page stack. Pages[0] is the bottom page and Pages[CurrentPageIndex] the one shown.
    /// Navigating hides the old page and shows the new one at once, so callers can edit the stack
    /// right after a call.
    /// </summary>
    public class NavigationControllerBase
    {
        public static List<PageBase> Pages = new List<PageBase>();
        public static int CurrentPageIndex = -1;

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
            if (from != null) from.OnNavigatedFrom();
            Pages.Add(page);
            CurrentPageIndex = Pages.Count - 1;
            Show(from, page, arg);
        }

        /// <summary>Closes the active page's newest popup, or else returns to the page beneath.</summary>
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
            from.OnNavigatedFrom();
            Pages.RemoveAt(CurrentPageIndex);
            CurrentPageIndex--;
            Show(from, ActivPage(), null);
        }

        private static void Show(PageBase from, PageBase to, object arg)
        {
            if (from != null && from != to) from.gameObject.SetActive(false);
            to.gameObject.SetActive(true);
            UnityEngine.Debug.Log("Page: " + to.name);
            to.OnNavigatedTo(arg);
            if (from != null) from.OnNavigatedFromCompleted();
            to.OnNavigatedToCompleted();
        }
    }
}
