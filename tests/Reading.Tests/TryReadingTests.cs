/*
 * Plays the reading activity, where letters spell an animal's name and the child picks the
 * matching head and then the matching helmet from four corners. Corner joins the LetterName of
 * every Letter on the page, inactive ones included. It then finds the corner whose first child's
 * sprite name holds that name between underscores. The tests check the hint timing for an
 * untouched first animal and the full right path to a reward part.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using NGUI.Scripts.UI;
using reading.Scripts;
using reading.Scripts.Models.LearnToBlend;
using Xunit;

namespace Reading.Tests
{
    public class TryReadingTests : GameTest
    {
        /// <summary>The corner whose picture shows the animal whose name the letters spell, or another one.</summary>
        private static string Corner(string prefix, bool right)
        {
            // Inactive letters are included so the whole name is joined; letters c, a and t would
            // give "cat" and match a sprite containing "_cat_".
            var name = string.Concat(Scene.Find("TryReadingPage").GetComponentsInChildren<Letter>(true).Select(l => l.LetterName));
            return Enumerable.Range(1, 4).Select(i => Scene.Find(prefix + "Corner" + i))
                .First(c => c.transform.GetChild(0).GetComponent<UISprite>().spriteName.Contains("_" + name + "_") == right).name;
        }

        [Fact]
        public void UntouchedTheFirstAnimalOfEachVisitHintsTheLettersOnceAt10SecondsAndTheCornerAt17()
        {
            OpenActivity("TryReadingButton");
            // At 9.5 seconds there is no letter hint yet, and by 10.5 there is. The hand hint is
            // absent at 16.5 seconds and present at 17.5.
            Play("wait 9.5");
            Assert.DoesNotContain("act2/act2_hintTapLetters", TakeLog());
            Play("wait 1");
            Assert.Contains("Sound: act2/act2_hintTapLetters", TakeLog());
            Play("wait 5.5");
            Assert.Null(Scene.Find("TapHandHint"));
            Play("wait 1");
            Assert.NotNull(Scene.Find("TapHandHint"));

            Play("tap HomeButton", "tap TryReadingButton", "wait 10.5");
            // A new visit plays the letter hint again, but only once.
            Assert.Single(Regex.Matches(TakeLog(), "Sound: act2/act2_hintTapLetters"));
        }

        [Fact]
        public void PickingTheHeadThenTheHelmetSendsTheAnimalAwayAndEarnsAPart()
        {
            OpenActivity("TryReadingButton");
            Play("wait 2", "tap Letter1");
            var letter = Scene.Find("Letter1").GetComponent<Letter>().LetterName;
            // The log must end with exactly these lines: the activity start, the intro phrase,
            // then the tapped letter's sound.
            Assert.EndsWith("Analytics: Started activity #2\nSound: act2/phrase_skate_1\nSound: " + letter + "\n", TakeLog().Replace("\r", ""));

            Play("tap " + Corner("Head", false));
            var log = TakeLog();
            Assert.Contains("Sound: Unsuccess/try_again_", log);
            Assert.Contains("Device: vibrate 300 ms", log);
            // After a wrong pick, the hand hint appears within 8.5 seconds.
            Play("wait 8.5");
            Assert.NotNull(Scene.Find("TapHandHint"));

            Play("tap " + Corner("Head", true), "wait 3");
            Assert.NotNull(Scene.Find("HelmetsLayout"));
            Play("tap " + Corner("Helmet", true));
            Scene.Wait(2);
            Assert.Contains("Sound: act2/word_helmet_", TakeLog());
            WaitFor(() => CurrentPage == "WorkshopPage");
            Assert.Equal("1:3", Application.AppOptions.RewardsAssembleInfo);
            Play("wait 2.5", "drop NewPart Place3");
            // Placing the earned part returns to the reading page, starting again with the heads.
            WaitFor(() => CurrentPage == "TryReadingPage");
            Assert.NotNull(Scene.Find("HeadsLayout"));
        }
    }
}
