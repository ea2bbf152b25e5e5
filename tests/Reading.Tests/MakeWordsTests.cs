/*
 * Plays the word-making activity, where a picture names a word and cubes must be turned so their
 * front faces spell it. WordShown reads the word from the picture's texture name, and Face reads
 * the sprite on one face of a cube. TurnUnknownCubes combines the two to drag each unknown cube
 * the right way. The test checks the wrong-submit hint, that a submitted cube no longer turns, the
 * letter sounds, the page flip and the progress. It also checks that no extra timers pile up
 * between words and that three words earn the reward.
 */
using System.Globalization;
using System.Linq;
using Assets.CyneTec.Unity3D.NGUI.ProgressTools;
using Assets.CyneTec.Unity3D.Timer;
using Example;
using NGUI.Scripts.UI;
using reading.Scripts;
using reading.Scripts.Models.MakeWords;
using Xunit;

namespace Reading.Tests
{
    public class MakeWordsTests : GameTest
    {
        private static string WordShown()
        {
            // Takes the last '/'-separated segment of the texture name; a texture named
            // "Images/x/cat" would give "cat".
            return Scene.Find("Picture").GetComponent<UITexture>().mainTexture.name.Split('/').Last();
        }

        private static string Face(int cube, string face)
        {
            // Only active sprites are searched, so a hidden face with the same name is not
            // matched.
            return Scene.Find("Cube#" + cube).GetComponentsInChildren<UISprite>(false).First(s => s.name == face).spriteName;
        }

        /// <summary>Swipes each unknown cube until the side with its letter is in front.</summary>
        private static void TurnUnknownCubes(string word)
        {
            // The loop stops at the first cube whose front is not "unknown", so the unknown cubes
            // must come first. Cube i holds character i-1 of the word.
            for (int i = 1; Face(i, "FrontFace") == "unknown"; i++)
            {
                var letter = word[i - 1].ToString();
                // One turn if the letter is on the right face, two if it is on the back, and -1, a
                // drag the other way, otherwise. The drag ends 0.6 times the turns to the left of
                // the cube, so two turns drag 1.2 left and -1 drags 0.6 right.
                var turns = Face(i, "RightFace") == letter ? 1 : Face(i, "BackFace") == letter ? 2 : -1;
                var position = Scene.Find("Cube#" + i).transform.position;
                Play(string.Format(CultureInfo.InvariantCulture, "drag Cube#{0} {1} {2}", i, position.x - 0.6f * turns, position.y), "wait 0.5");
            }
        }

        [Fact]
        public void TurningTheCubesToTheWordPraisesItFlipsThePageAndFinishesTheRound()
        {
            OpenActivity("MakeWordsButton");
            Play("wait 2", "tap Picture");
            var word = WordShown();
            Assert.Contains("Sound: shared/act4_5_6_word_" + word, TakeLog());

            Play("tap SubmitButton");
            Assert.Contains("Sound: Unsuccess/try_again_", TakeLog());

            TurnUnknownCubes(word);
            var turned = Scene.Find("Cube#1").GetComponent<Cube3D>().AngleY;
            // After submitting, a drag on the first cube must leave its AngleY unchanged.
            Play("tap SubmitButton", "drag Cube#1 -1 0");
            Assert.Equal(turned, Scene.Find("Cube#1").GetComponent<Cube3D>().AngleY);
            Play("wait 6");
            var log = TakeLog();
            var sounds = log.Replace("\r", "").Split('\n').Where(line => line.StartsWith("Sound: ")).ToList();
            // The first sounds after a correct submit are the word's letters in order.
            Assert.Equal(word.Select(letter => "Sound: " + letter), sounds.Take(word.Length));
            Assert.Contains("Sound: Complements/correct", log);
            Assert.Contains("Sound: act3/paper page", log);
            Assert.NotEqual(word, WordShown());
            Assert.Equal(1, Scene.Find("ProgressBar").GetComponent<ProgressBar>().FilledCount);
            // The timer count after the first word is the baseline, and it must not grow after the
            // second.
            var timers = Scene.Find("MakeWordsPage").GetComponents<DispatcherTimer>().Length;

            TurnUnknownCubes(WordShown());
            Play("tap SubmitButton", "wait 6");
            Assert.Equal(timers, Scene.Find("MakeWordsPage").GetComponents<DispatcherTimer>().Length);
            TurnUnknownCubes(WordShown());
            Play("tap SubmitButton", "wait 6");
            WaitFor(() => CurrentPage == "WorkshopPage");
            Assert.Equal(1, Application.AppOptions.MakeWords_CurrentRound);
            Assert.Equal("1:5", Application.AppOptions.RewardsAssembleInfo);
        }
    }
}
