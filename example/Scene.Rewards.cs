/*
 * Builds the reward pages and the helpers that every page builder shares. The garage and the toy
 * chooser both walk ToyIds, so their toys keep the same ids in the same order. The game menu makes
 * one button per activity page it is given, laid out in a grid, and its garage button opens the
 * garage page that is passed in. Activity, Hand and ActiveTapHand give pages their common parts: a
 * Home button that goes back, a progress bar, a hidden Cheat button, and hint hands that are
 * created inactive unless they are meant to stay active.
 */
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.HandHint.Drag;
using Assets.CyneTec.Unity3D.HandHint.Swipe;
using Assets.CyneTec.Unity3D.HandHint.Tap;
using Assets.CyneTec.Unity3D.NGUI.Input;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.ProgressTools;
using Assets.CyneTec.Unity3D.Strip;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using reading.Scripts.Models.Rewards;
using reading.Scripts.Pages;
using UnityEngine;

namespace Example
{
    /// <summary>The rewards' pages: the garage, choosing a toy, the game menu and the workshop.</summary>
    public static partial class Scene
    {
        private static readonly string[] ToyIds = {"1", "2", "3", "4"};

        private static RewardsGaragePage Garage(GameObject root)
        {
            var pageObject = Child(root, "GaragePage", false);
            var page = pageObject.AddComponent<RewardsGaragePage>();
            page.HomeButton = HomeButton(page);
            page.PageLayout = Child(pageObject, "PageLayout");
            page.Garage = Child(page.PageLayout, "Garage");
            page.Backjard = Child(page.PageLayout, "Backyard");
            // The rooms take the finger that swipes between them.
            page.Garage.AddComponent<BoxCollider>();
            page.Backjard.AddComponent<BoxCollider>();
            // The backyard sits 1690 units left of the garage, inside the shared PageLayout.
            page.Backjard.transform.localPosition = new Vector3(-1690, 0);
            page.Toys = new List<GarageToy>();
            foreach (var id in ToyIds)
            {
                // Ids 1 and 2 go into the garage and ids 3 and 4 into the backyard. Each toy is
                // appended to Toys, so Toys keeps the order of ToyIds.
                var toy = Child(id == "1" || id == "2" ? page.Garage : page.Backjard, "GarageToy" + id);
                toy.AddComponent<UITexture>();
                page.Toys.Add(toy.AddComponent<GarageToy>());
                page.Toys[page.Toys.Count - 1].Id = id;
            }
            var tommy = Child(pageObject, "Tommy");
            tommy.AddComponent<UISprite>().width = 310;
            page.Tommy = tommy.AddComponent<GarageTommy>();
            page.Tommy.TommyAnimator = tommy.AddComponent<Animator>();
            page.GoSelectToysButton = Button<UIButtonSimple>(pageObject, "GoSelectToysButton").gameObject;
            page.GoSelectToysButtonAnimator = page.GoSelectToysButton.AddComponent<Animator>();
            var reset = Child(pageObject, "ResetButton");
            reset.AddComponent<UITexture>();
            // The collider lets the reset button take touches; without it, Host's tap reports that
            // the button does not take touches.
            reset.AddComponent<BoxCollider>();
            page.ResetButton = reset.AddComponent<UIButtonLockable>();
            page.GrayscaleMaterial = new Material();
            page.GoToGaragePartButton = Button<UIButtonSimple>(pageObject, "GoToGarageButton");
            page.GoToBackyardPartButton = Button<UIButtonSimple>(pageObject, "GoToBackyardButton");
            // The hand stays active but transparent, so the hint timers on it keep running, while
            // Host's show command leaves it out of the active list.
            page.TapHintHand = ActiveTapHand(pageObject);
            page.PointerManipulationReporter = pageObject.AddComponent<PointerManipulationReporter>();
            return page;
        }

        private static RewardsSelectToyPage SelectToy(GameObject root)
        {
            var pageObject = Child(root, "SelectToyPage", false);
            var page = pageObject.AddComponent<RewardsSelectToyPage>();
            page.HomeButton = HomeButton(page);
            page.StripManager = Child(pageObject, "StripManager").AddComponent<StripManager>();
            page.StripManager.Strip = Child(page.StripManager.gameObject, "Strip");
            var toys = new List<SelectToyBlueprint>();
            foreach (var id in ToyIds)
            {
                var toy = Button<SelectToyBlueprint>(page.StripManager.Strip, "Blueprint" + id);
                toy.RewardId = id;
                // Ids 3 and 4 are marked LockedInLite, the same two toys that the garage puts in
                // the backyard.
                toy.LockedInLite = id == "3" || id == "4";
                toy.LockIcon = Child(toy.gameObject, "LockIcon", false);
                toy.AssembledMark = Child(toy.gameObject, "AssembledMark", false);
                toy.Tick = Child(toy.gameObject, "Tick", false);
                toys.Add(toy);
            }
            page.Toys = toys.ToArray();
            page.PlayButton = Button<UIButtonSimple>(pageObject, "PlayButton");
            page.ResetButton = Button<UIButtonLockable>(pageObject, "ResetButton");
            page.TapButtonHintHand = ActiveTapHand(pageObject);
            page.SwipeHintHand = Hand<SwipeHandHint>(pageObject);
            page.CheatButton2 = Button<UIButtonSimple>(pageObject, "CheatButton");
            // The Cheat button is hidden at once, so Host cannot find it by name until something
            // activates it.
            page.CheatButton2.gameObject.SetActive(false);
            return page;
        }

        private static GameMenuPage GameMenu(GameObject root, PageBase garagePage, PageBase[] activities)
        {
            var pageObject = Child(root, "GameMenuPage", false);
            var page = pageObject.AddComponent<GameMenuPage>();
            page.HomeButton = HomeButton(page);
            page.GameButtonsBlock = Child(pageObject, "GameButtons");
            page.GameButtons = new GameButton[activities.Length];
            for (int i = 0; i < activities.Length; i++)
            {
                // Each button's name is derived from its page's name; for example, BaseballPage
                // gives BaseballButton.
                var button = Button<GameButton>(page.GameButtonsBlock, activities[i].name.Replace("Page", "Button"));
                // The buttons fill a grid three wide: i = 0 gives (-400, 200), i = 2 gives (400,
                // 200) and i = 4 gives (0, -200). Every index from 3 on is marked LockedInLite.
                button.transform.localPosition = new Vector3(400 * (i % 3 - 1), 200 - 400 * (i / 3));
                button.Checkmark = Child(button.gameObject, "Checkmark", false);
                button.ActivityPage = activities[i];
                button.LockedInLite = i >= 3;
                page.GameButtons[i] = button;
            }
            page.GarageButton = Button<SceneButton>(pageObject, "GarageButton").gameObject;
            // The garage button starts hidden; once it is active, a tap navigates straight to the
            // garage page given to this builder.
            page.GarageButton.SetActive(false);
            page.GarageButton.GetComponent<SceneButton>().Clicked = () =>
                reading.Scripts.Application.NavigationController.NavitageTo(garagePage);
            page.TapHandHint = Hand<TapHandHint>(pageObject);
            return page;
        }

        private static RewardsWorkshopPage Workshop(GameObject root, PageBase garagePage)
        {
            var pageObject = Child(root, "WorkshopPage", false);
            var page = pageObject.AddComponent<RewardsWorkshopPage>();
            page.HomeButton = HomeButton(page);
            page.GaragePage = garagePage;
            page.NewPieceBefore = Resources.Load<AudioClip>("SoundEffects/rewards/new_piece_before");
            page.NewPieceAfter = Resources.Load<AudioClip>("SoundEffects/rewards/new_piece_after");
            var rewardObject = Child(pageObject, "Reward");
            var reward = rewardObject.AddComponent<Reward>();
            reward.Background = Child(rewardObject, "Background").AddComponent<UISprite>();
            reward.HintHand = Hand<DragHandHint>(rewardObject);
            reward.Outline = Child(rewardObject, "Outline").AddComponent<UITexture>();
            reward.Parts = new UITexture[6];
            reward.PlacesParts = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                // Each of the six parts starts hidden under the outline and is paired by index
                // with its place marker, Place1 to Place6.
                reward.Parts[i] = Child(reward.Outline.gameObject, "Part" + (i + 1), false).AddComponent<UITexture>();
                reward.PlacesParts[i] = Child(reward.Outline.gameObject, "Place" + (i + 1));
            }
            var newPart = Child(rewardObject, "NewPart", false);
            newPart.AddComponent<UITexture>();
            // The new part's collider starts disabled, so Host cannot drag the part until
            // something enables it. Its drag begins from (-700, -400).
            newPart.AddComponent<BoxCollider>().enabled = false;
            reward.TargetPart = newPart.AddComponent<DragAndDropObject>();
            reward.TargetPart.InitialPosition = new Vector2(-700, -400);
            page.Reward = reward;
            return page;
        }

        /// <summary>A page's Home button goes back, as the scene wires it.</summary>
        private static UISprite HomeButton(PageBase page)
        {
            var button = Child(page.gameObject, "HomeButton").AddComponent<UISprite>();
            button.gameObject.AddComponent<BoxCollider>();
            // Every page's Home button does the same thing, whatever page it sits on: it goes back
            // through the application's navigation controller.
            button.gameObject.AddComponent<SceneButton>().Clicked = () =>
                reading.Scripts.Application.NavigationController.GoBack();
            return button;
        }

        /// <summary>An activity's progress bar, Home button and hidden Cheat button.</summary>
        private static T Activity<T>(GameObject root, string name) where T : RewardablePageBase
        {
            // The page object is created inactive, and its Home button, progress bar and Cheat
            // button are made as its children.
            var page = Child(root, name, false).AddComponent<T>();
            page.HomeButton = HomeButton(page);
            page.ProgressBar = Child(page.gameObject, "ProgressBar").AddComponent<ProgressBar>();
            page.CheatButton = Button<UIButtonSimple>(page.gameObject, "CheatButton");
            page.CheatButton.gameObject.SetActive(false);
            return page;
        }

        private static T Hand<T>(GameObject parent) where T : Component
        {
            // The hand is named after its type, so TapHandHint gives a child named TapHandHint. It
            // is created inactive, and its UISprite is added before the hint component.
            var hand = Child(parent, typeof(T).Name, false);
            hand.AddComponent<UISprite>();
            return hand.AddComponent<T>();
        }

        /// <summary>
        /// A tap hand whose object stays active, for the hint timers that live on it: hidden, it
        /// is only transparent.
        /// </summary>
        private static TapHandHint ActiveTapHand(GameObject parent)
        {
            var hand = Hand<TapHandHint>(parent);
            // Clearing InactiveIfNotVisible, together with alpha 0 and SetActive(true), leaves the
            // hand invisible but active, so the components on its object keep running.
            hand.InactiveIfNotVisible = false;
            hand.GetComponent<UISprite>().alpha = 0;
            hand.gameObject.SetActive(true);
            return hand;
        }
    }
}
