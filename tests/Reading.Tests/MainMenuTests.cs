/*
 * Checks the game's start-up and main menu. It covers the splash shown before any page, the
 * background music and its setting across restarts, and the rate, store, full-version and
 * more-games buttons with the device calls they log. It also checks the hidden cheat buttons. A
 * launch time saved in the options decides whether the external buttons appear, and repeated Start
 * calls show which settings survive a restart.
 */
using System;
using System.Linq;
using Assets.CyneTec.Unity3D.Pages;
using Example;
using reading.Scripts;
using UnityEngine;
using Xunit;
using Application = reading.Scripts.Application;

namespace Reading.Tests
{
    public class MainMenuTests : GameTest
    {
        [Fact]
        public void StartShowsTheSplashThenTheMainMenuWithMusic()
        {
            // Scene.Build is used instead of Start so the splash can be observed. One second in,
            // no page is on the navigation stack yet.
            Scene.Build();
            Scene.Wait(1);
            Assert.NotNull(Scene.Find("SplashScreen"));
            Assert.Empty(NavigationControllerBase.Pages);

            // By 2.5 seconds in total the splash is gone and the main menu is the current page.
            Scene.Wait(1.5f);
            Assert.Null(Scene.Find("SplashScreen"));
            Assert.Equal("MainMenuPage", CurrentPage);
            Assert.Contains("Sound: Music/background (looped)", TakeLog());
        }

        [Fact]
        public void MusicSettingIsKeptAfterARestart()
        {
            Start();
            Play("tap MusicButton");
            Assert.Equal("music_no", Scene.Find("MusicButton").GetComponent<NGUI.Scripts.UI.UISprite>().spriteName);
            TakeLog();

            // The second Start reads the saved setting, so the sprite stays "music_no" and the
            // background music must not start.
            Start();
            Assert.Equal("music_no", Scene.Find("MusicButton").GetComponent<NGUI.Scripts.UI.UISprite>().spriteName);
            Assert.DoesNotContain("Music/background", TakeLog());

            Play("tap MusicButton");
            Assert.Contains("Sound: Music/background (looped)", TakeLog());
        }

        [Fact]
        public void ExternalButtonsStayHiddenForThreeHoursAfterTheFirstLaunch()
        {
            // The saved launch time is 2.9 hours ago, inside the three-hour window, so both
            // buttons are absent.
            new OptionsProvider().Save("FirstLaunchBlackFriday", DateTime.Now.AddHours(-2.9));
            Start();
            Assert.Null(Scene.Find("RateUsButton"));
            Assert.Null(Scene.Find("MoreGamesButton"));
        }

        [Fact]
        public void AfterThreeHoursTheExternalButtonsWork()
        {
            // At 3.1 hours ago the window has passed, so the rate and more-games buttons exist.
            new OptionsProvider().Save("FirstLaunchBlackFriday", DateTime.Now.AddHours(-3.1));
            var app = Start();

            Play("tap RateUsButton");
            Assert.Contains("Device: open the store's rating page", TakeLog());

            Play("tap NextStepButton", "tap YesButton");
            Assert.Contains("Device: show app sightWords.full in the store", TakeLog());
            Assert.Null(Scene.Find("NextStepPopup"));
            Play("tap NextStepButton", "tap NoButton");
            Assert.Null(Scene.Find("NextStepPopup"));

            Play("tap FullVersionButton", "tap BuyButton");
            // The test store does not complete the purchase, so the app stays in the lite version.
            Assert.Contains("Device: store purchase not completed", TakeLog());
            Assert.False(app.IsFullVersion);
            Play("tap CloseButton");
            Assert.Null(Scene.Find("FullVersionPopup"));

            Play("tap MoreGamesButton");
            Assert.Equal("MoreGamesPage", CurrentPage);
            Play("tap MoreGames_sightWords");
            Assert.Contains("Device: show app sightWords.full in the store", TakeLog());
            Play("tap HomeButton");
            Assert.Equal("MainMenuPage", CurrentPage);
            Play("tap MoreGamesButton");
            // Opening More Games a second time must not add a second UIMoreGames list; inactive
            // children are counted too.
            Assert.Single(Scene.Find("MoreGamesPage").GetComponentsInChildren<Assets.CyneTec.Unity3D.NGUI.MoreGames.UIMoreGames>(true));
        }

        [Fact]
        public void FourFingersInTheCornersShowThePagesCheatButtonsAndACheatGivesThePart()
        {
            // The reward string starts as "1:", and the cheat in the blending activity turns it
            // into "1:1".
            new OptionsProvider().RewardsAssembleInfo = "1:";
            Start();
            // FindObjectsOfTypeAll also returns inactive objects, so the activeSelf filter counts
            // only the buttons being shown.
            Func<GameObject[]> cheats = () => Resources.FindObjectsOfTypeAll(typeof(GameObject)).Cast<GameObject>()
                .Where(go => go.name == "CheatButton" && go.activeSelf).ToArray();
            // A four-finger touch at these points leaves the buttons hidden; they are shown only
            // after RevealCheatButtons.
            Play("touch 5 5 5 1530 2043 1530 1000 5");
            Assert.Empty(cheats());

            RevealCheatButtons();
            Assert.Equal(7, cheats().Length);
            Play("tap PlayButton", "wait 4", "tap LearnToBlendButton", "tap CheatButton");
            Assert.Equal("WorkshopPage", CurrentPage);
            Assert.Equal("1:1", Application.AppOptions.RewardsAssembleInfo);
            Play("wait 2.5");
            Assert.NotNull(Scene.Find("NewPart"));
        }
    }
}
