/*
 * Covers the reward flow: the garage, choosing a toy blueprint, the game menu's checkmarks and
 * hints, the workshop where earned parts are dragged onto the toy, and the garage reset. Progress
 * lives in two saved options. RewardsAssembleInfo holds the chosen toy id, a colon and the
 * attached parts, and RewardsGarageList holds the comma-separated ids of finished toys. StartWith
 * and BuildTheLastToy write them before Start, so each test begins at a known point. The paid
 * state, set through DeviceNativePlugin.SetPaidForTest, decides whether locked blueprints and
 * activities open the full-version popup.
 */
using System;
using System.Text.RegularExpressions;
using Assets.CyneTec.Unity3D.HandHint.Tap;
using Assets.CyneTec.Unity3D.NativePlugins;
using Example;
using reading.Scripts;
using reading.Scripts.Models.Rewards;
using reading.Scripts.Pages;
using UnityEngine;
using Xunit;
using Application = reading.Scripts.Application;

namespace Reading.Tests
{
    public class RewardsTests : GameTest
    {
        /// <summary>Starts with the given progress and plays on from the main menu.</summary>
        private void StartWith(string toyBeingBuilt, string garage = "", bool paid = false)
        {
            // StartWith can run twice in one test, so the log of the earlier run is dropped first.
            TakeLog();
            var options = new OptionsProvider();
            options.RewardsAssembleInfo = toyBeingBuilt;
            options.RewardsGarageList = garage;
            // The paid state must be set before Start so the new run starts in that version.
            DeviceNativePlugin.SetPaidForTest(paid);
            Start();
            Play("tap PlayButton");
        }

        [Fact]
        public void PlayShowsTommyInTheEmptyGarageThenTheChosenToyIsKept()
        {
            Start();
            Play("tap PlayButton");
            Assert.Equal("GaragePage", CurrentPage);
            Assert.NotNull(Scene.Find("Tommy"));
            Assert.Contains("Sound: rewards/Garage_Tommy_Waves", TakeLog());

            WaitFor(() => CurrentPage == "SelectToyPage");
            Assert.Null(Scene.Find("PlayButton"));
            // The play button appears only once a blueprint has been tapped, and choosing
            // blueprint 2 saves the progress "2:".
            Play("wait 1", "tap Blueprint2", "tap PlayButton");
            Assert.Equal("GameMenuPage", CurrentPage);
            Assert.Equal("2:", Application.AppOptions.RewardsAssembleInfo);

            // A restart reads the saved progress back, so the current reward is toy 2.
            Start();
            Assert.Equal("2", RewardsDataManager.Instance.CurrentReward.Id);
        }

        [Fact]
        public void PlayTappedDuringTheGarageIntroLeavesOnlyOnce()
        {
            // With no progress saved, the garage intro plays. A tap on GoSelectToysButton during
            // it, together with the automatic move, must still log only one page entry.
            StartWith(null);
            Play("tap GoSelectToysButton", "wait 5");
            Assert.Equal("SelectToyPage", CurrentPage);
            Assert.Single(Regex.Matches(TakeLog(), "Page: SelectToyPage"));
        }

        [Fact]
        public void InTheLiteBuildALockedBlueprintOpensTheFullVersionPromo()
        {
            StartWith(null);
            WaitFor(() => CurrentPage == "SelectToyPage");
            Play("wait 1");
            // In the lite build the lock icon sits on Blueprint4, yet tapping Blueprint3 also
            // opens the promo and shows no play button.
            Assert.Equal("Blueprint4", Scene.Find("LockIcon").transform.parent.name);
            Play("tap Blueprint3");
            Assert.NotNull(Scene.Find("FullVersionPopup"));
            Assert.Null(Scene.Find("PlayButton"));
            Play("tap CloseButton");
            Assert.Null(Scene.Find("FullVersionPopup"));
        }

        [Fact]
        public void TheGameMenuTicksFinishedActivitiesByTheBuildsTableAndPointsAtTheNext()
        {
            // Toy 1 has part 1 and toy 2 is in the garage. Unpaid, the menu shows no checkmark and
            // baseball opens the promo.
            StartWith("1:1", "2");
            Play("wait 3", "tap GoSelectToysButton");
            Assert.Null(Scene.Find("Checkmark"));
            Play("tap BaseballButton");
            Assert.NotNull(Scene.Find("FullVersionPopup"));

            StartWith("1:1", "2", paid: true);
            Play("wait 3", "tap GoSelectToysButton");
            // Paid, part 1 ticks the blending button, and after 2.2 seconds the hand hint points
            // at the reading button.
            Assert.Equal("LearnToBlendButton", Scene.Find("Checkmark").transform.parent.name);
            Assert.NotNull(Scene.Find("GarageButton"));
            Scene.Wait(2.2f);
            var hand = Scene.Find("TapHandHint").GetComponent<TapHandHint>();
            Assert.Equal(Scene.Find("TryReadingButton").transform.position, hand.To);
            Play("tap BaseballButton");
            Assert.Equal("BaseballPage", CurrentPage);
        }

        [Fact]
        public void TheLastPartDraggedOntoTheToyTakesItToTheGarage()
        {
            // Toy 1 has every part but 4. The cheat in baseball awards part 4, and dropping it on
            // Place4 sends the toy to the garage list and clears the progress.
            new OptionsProvider().RewardsAssembleInfo = "1:1,2,3,5,6";
            DeviceNativePlugin.SetPaidForTest(true);
            Start();
            RevealCheatButtons();
            Play("tap PlayButton", "wait 4", "tap BaseballButton", "tap CheatButton");
            Assert.Equal("WorkshopPage", CurrentPage);
            Play("wait 2.5", "drop NewPart Place4");
            WaitFor(() => CurrentPage == "GaragePage");
            Scene.Wait(3);
            Assert.NotNull(Scene.Find("GarageToy1"));
            var log = TakeLog();
            Assert.Contains("Sound: rewards/Voice_rewards_newPiece[6]_after", log);
            Assert.Contains("Sound: rewards/Garage_Toy_appearing", log);
            Assert.Equal("1", Application.AppOptions.RewardsGarageList);
            Assert.Null(Application.AppOptions.RewardsAssembleInfo);
            Play("tap GoSelectToysButton");
            Assert.Equal("SelectToyPage", CurrentPage);
        }

        /// <summary>
        /// In the full version, with every toy but the last built, attaches its last part and
        /// waits for the garage in new-toy mode.
        /// </summary>
        private void BuildTheLastToy()
        {
            var options = new OptionsProvider();
            // Toy 4 lacks part 4 and toys 1 to 3 are already in the garage, so this build finishes
            // the last toy.
            options.RewardsAssembleInfo = "4:1,2,3,5,6";
            options.RewardsGarageList = "1,2,3";
            DeviceNativePlugin.SetPaidForTest(true);
            Start();
            RevealCheatButtons();
            Play("tap PlayButton", "wait 4", "tap GoSelectToysButton", "tap BaseballButton", "tap CheatButton", "wait 2.5", "drop NewPart Place4");
            WaitFor(() => CurrentPage == "GaragePage");
        }

        [Fact]
        public void WithEveryToyBuiltHomeLeadsToTheGameMenuAndAfterAResetTheMainMenuStaysBeneath()
        {
            BuildTheLastToy();
            Play("wait 6", "tap GoSelectToysButton", "tap HomeButton");
            // With every toy built, Home from the select page leads to the game menu.
            Assert.Equal("GameMenuPage", CurrentPage);

            Play("tap HomeButton", "tap PlayButton");
            Func<TapHandHint> hand = () => Scene.Find("TapHandHint").GetComponent<TapHandHint>();
            // The animating hand hint marks the garage as ready before the tap.
            WaitFor(() => hand().IsAnimating, 10);
            TakeLog();
            Play("tap GoSelectToysButton", "wait 1");
            // The tap on GoSelectToysButton must cause exactly one page change.
            Assert.Single(Regex.Matches(TakeLog(), "Page: "));
            Play("tap ResetButton", "tap OkButton");
            Assert.Null(Scene.Find("TextPopup"));
            Assert.Equal("", Application.AppOptions.RewardsGarageList);
            Play("tap Blueprint1");
            WaitFor(() => hand().IsAnimating, 5);
            // After the reset, Home from the game menu leads back to the main menu.
            Play("tap PlayButton", "tap HomeButton");
            Assert.Equal("MainMenuPage", CurrentPage);
        }

        [Fact]
        public void PlayBeforeTheNewToyIsPresentedLeavesNoPresentationForTheNextVisit()
        {
            BuildTheLastToy();
            // The garage is left before the new toy is presented. The next visit must throw
            // nothing and show toy 4 along with toy 1.
            Play("tap GoSelectToysButton", "tap HomeButton", "tap GarageButton", "wait 3");
            Assert.DoesNotContain("Exception:", TakeLog());
            Assert.NotNull(Scene.Find("GarageToy4"));
            Assert.NotNull(Scene.Find("GarageToy1"));
        }

        [Fact]
        public void AFinishedCycleGivesItsPieceOnceAndThenOnlyReminds()
        {
            // Toy 1 is chosen with no parts in the paid version, and a finished baseball round
            // adds part 4.
            StartWith("1:", paid: true);
            Play("wait 4", "tap BaseballButton");
            TapBall(true);
            WaitFor(() => CurrentPage == "WorkshopPage");
            Assert.Equal("1:4", Application.AppOptions.RewardsAssembleInfo);
            Play("wait 2.5", "drop NewPart Place4");
            WaitFor(() => CurrentPage == "GameMenuPage");

            Play("tap BaseballButton");
            TapBall(true);
            WaitFor(() => CurrentPage == "WorkshopPage");
            // Finishing baseball again leaves the progress at "1:4", logs that the piece was
            // already received and offers no new part.
            Assert.Equal("1:4", Application.AppOptions.RewardsAssembleInfo);
            Assert.Contains("Analytics: reward_#1_piece_#-1_already_received", TakeLog());
            Assert.Null(Scene.Find("NewPart"));
            WaitFor(() => CurrentPage == "GameMenuPage");

            Play("tap BaseballButton");
            // On the third visit the baseball page has no progress bar.
            Assert.Null(Scene.Find("ProgressBar"));
        }

        [Fact]
        public void TheGarageShowsItsTwoRoomsAndResetsOnlyAfterConfirmation()
        {
            // Toy 2 is chosen and toys 1 and 3 are in the garage, so GoSelectToysButton leads to
            // the game menu.
            StartWith("2:", "1,3");
            Play("wait 3", "tap GoSelectToysButton");
            Assert.Equal("GameMenuPage", CurrentPage);

            Play("tap GarageButton");
            // Opened from the game menu, the garage shows neither Tommy nor the select button, and
            // only the built toys appear.
            Assert.Null(Scene.Find("Tommy"));
            Assert.Null(Scene.Find("GoSelectToysButton"));
            Assert.NotNull(Scene.Find("GarageToy1"));
            Assert.NotNull(Scene.Find("GarageToy3"));
            Assert.Null(Scene.Find("GarageToy2"));
            Play("wait 1", "tap HomeButton", "tap GarageButton", "wait 2.2");
            // Over two visits the backyard hint is played only once.
            Assert.Single(Regex.Matches(TakeLog(), "Sound: rewards/Hint_roomBackyard"));
            Play("tap GoToBackyardButton", "wait 1.2");
            // The layout slides to x 1690 to show the backyard, and dragging back returns it to 0.
            Assert.Equal(1690, Scene.Find("PageLayout").transform.localPosition.x);
            Play("drag Backyard -0.5 0", "wait 1.2");
            Assert.Equal(0, Scene.Find("PageLayout").transform.localPosition.x);

            // Cancel must close the popup and keep the garage list.
            Play("tap ResetButton", "tap CancelButton");
            Assert.Null(Scene.Find("TextPopup"));
            Assert.Equal("1,3", Application.AppOptions.RewardsGarageList);
            Play("tap HomeButton", "tap GarageButton", "tap ResetButton", "tap OkButton");
            Assert.Null(Scene.Find("TextPopup"));
            Assert.Equal("", Application.AppOptions.RewardsGarageList);
            Assert.True(Application.AppOptions.RewardsWasResetted);
            Play("tap GoSelectToysButton");
            Assert.Equal("SelectToyPage", CurrentPage);
        }
    }
}
