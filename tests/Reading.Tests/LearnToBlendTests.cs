/*
 * Drives the blending activity through the shared game-test helpers and checks the sounds in the
 * log, the buttons in the scene and the saved app options. The first test walks the tutorial.
 * Vehicle buttons tapped out of order only give a hint, and each mode passed raises
 * ModesPassedCount until the tutorial is finished and the workshop opens. The second test sets
 * saved options so the tutorial counts as done, then checks the word index, the letter sounds and
 * the reward entry after a crossing.
 */
using Example;
using NGUI.Scripts.UI;
using reading.Scripts;
using Xunit;

namespace Reading.Tests
{
    public class LearnToBlendTests : GameTest
    {
        /// <summary>
        /// Opens the activity from the menu and waits two seconds so its intro is playing before
        /// the first tap.
        /// </summary>
        private void OpenLearnToBlend()
        {
            OpenActivity("LearnToBlendButton");
            Play("wait 2");
        }

        [Fact]
        public void TheTutorialUnlocksCaneSneakersAndSkateboardInThatOrder()
        {
            OpenLearnToBlend();
            Assert.Contains("Sound: act1/Intro_cane", TakeLog());
            Play("tap SneakersButton", "tap SkateboardButton", "tap Tommy");
            Assert.Contains("Sound: act1/hint_tapOnWalkingStick", TakeLog());
            Assert.Null(Scene.Find("NextTaskButton"));

            Play("tap CaneButton", "tap Tommy", "wait 7", "tap Tommy");
            var log = TakeLog();
            // Carriage returns are stripped so the newline-separated sequence matches on any line
            // ending; the three letter sounds must come right before the praise.
            Assert.Contains("Sound: c\nSound: a\nSound: t\nSound: act1/phrase11_great", log.Replace("\r", ""));
            Assert.Contains("Sound: act1/Intro_sneakers", log);
            Assert.Equal(1, Application.AppOptions.ModesPassedCount);

            Play("tap SkateboardButton", "tap SneakersButton", "tap Tommy", "wait 4", "tap Tommy");
            Assert.Contains("Sound: act1/Intro_skateboard", TakeLog());
            Assert.NotNull(Scene.Find("NextTaskButton"));
            Assert.False(Application.AppOptions.TutorialIsFinished);

            Play("tap SkateboardButton", "tap Tommy", "wait 3");
            Assert.Contains("Sound: act1/cat_scate_audio", TakeLog());
            WaitFor(() => CurrentPage == "WorkshopPage");
            Assert.True(Application.AppOptions.TutorialIsFinished);
            Assert.Equal(2, Application.AppOptions.ModesPassedCount);
        }

        [Fact]
        public void AfterTheTutorialTommyCrossesInTheChosenModeAndTheAirplaneBringsTheWord()
        {
            // These options are set before the activity opens, so the game starts with the
            // tutorial finished and two modes passed.
            var options = new OptionsProvider();
            options.TutorialIsFinished = true;
            options.ModesPassedCount = 2;
            OpenLearnToBlend();
            Play("tap NextTaskButton", "tap HomeButton");
            Assert.Equal(1, Application.AppOptions.CurrentWordIndex);

            Play("tap LearnToBlendButton", "wait 1", "tap Tommy", "wait 7");
            Assert.Contains("Sound: d\nSound: o\nSound: g\n", TakeLog().Replace("\r", ""));
            Play("tap Tommy", "tap SkateboardButton", "tap Tommy", "wait 3");
            var log = TakeLog();
            Assert.Contains("Sound: act1/dog_scate_audio", log);
            // With the skateboard chosen, this crossing does not replay the letter sounds of the
            // word.
            Assert.DoesNotContain("Sound: d\n", log.Replace("\r", ""));
            Assert.Equal("Images/Things/dog", Scene.Find("Item").GetComponent<UITexture>().mainTexture.name);
            WaitFor(() => CurrentPage == "WorkshopPage");
            Assert.Equal("1:1", Application.AppOptions.RewardsAssembleInfo);
        }
    }
}
