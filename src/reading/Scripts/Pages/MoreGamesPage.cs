/*
 * Creates the more-games panel as a child of this page on the first navigation to it, initializes
 * it and repositions its item list; later visits reuse the same panel.
 */
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.MoreGames;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using NGUI.Scripts.Internal;

namespace reading.Scripts.Pages {
    public class MoreGamesPage : PageBase {
        private UIMoreGames _moreGames;

        public override void OnNavigatedTo(object arg) {
            if (_moreGames == null) {
                _moreGames = NGUI.Scripts.Internal.NGUITools.AddChild(gameObject,EntryPointBase.Current.MoreGamesPrefab).GetComponent<UIMoreGames>();
                _moreGames.Init(true);

                _moreGames.ItemsList.OnReposition();
            }

            base.OnNavigatedTo(arg);
        }
    }
}
