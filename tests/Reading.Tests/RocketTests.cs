/*
 * Plays the rocket activity, where letter tiles are dropped onto three rocket parts to complete
 * their words and the parts are then placed in order before launch. Tile searches
 * ListWords.RocketTaskList for a pair whose prefix is a tile's letter and whose suffix is the
 * part's word, and AttachLetters uses it on each part. The tests check the wrong-tile hint, the
 * word sounds, placement by SequenceId and the reward. They also check that running out of time
 * crashes the rocket, and that after two crashes CurrentTimeToCrumble reads 30.
 */
using System.Linq;
using Example;
using NGUI.Scripts.UI;
using reading.Scripts;
using reading.Scripts.Models;
using reading.Scripts.Models.Rocket;
using Xunit;

namespace Reading.Tests
{
    public class RocketTests : GameTest
    {
        private void OpenRocket()
        {
            OpenActivity("RocketButton", paid: true);
            Play("wait 1");
        }

        /// <summary>The letter tile that completes (or does not complete) the part's word.</summary>
        private static string Tile(int part, bool right)
        {
            var ending = Scene.Find("RocketPart" + part).GetComponent<RocketPart>().Word;
            // Tiles that are gone are skipped before their letter is read, and First throws when
            // no remaining tile fits the wanted kind.
            return Enumerable.Range(1, 3).Select(i => "LetterTile" + i).Where(tile => Scene.Find(tile) != null).First(tile =>
                ListWords.RocketTaskList.Any(list => list.Any(pair => pair.Suffix == ending &&
                    pair.Prefix == Scene.Find(tile).GetComponent<DraggableLetter>().Letter)) == right);
        }

        private static void AttachLetters()
        {
            // Each part gets a right tile, with a one-second wait between drops.
            for (int part = 1; part <= 3; part++) Play("drop " + Tile(part, true) + " RocketPart" + part, "wait 1");
        }

        [Fact]
        public void RightLettersCompleteTheWordsAndTheAssembledRocketBlastsOff()
        {
            OpenRocket();
            Play("wait 3", "tap LetterTile1", "wait 1");
            // A tap alone does not fill part 1; its label still starts with an underscore.
            Assert.StartsWith("_", Scene.Find("RocketPart1").GetComponentInChildren<UILabel>().text);
            Play("drop " + Tile(1, false) + " RocketPart1", "wait 1");
            Assert.Contains("Sound: Unsuccess/try_again_", TakeLog());
            // A wrong drop uses no tile, so all three remain.
            Assert.Equal(3, Enumerable.Range(1, 3).Count(i => Scene.Find("LetterTile" + i) != null));

            AttachLetters();
            Play("wait 20");
            var log = TakeLog();
            var word = Scene.Find("RocketPart1").GetComponent<RocketPart>().Word;
            Assert.Contains("Sound: shared/act4_5_6_word_" + word, log);
            Assert.DoesNotContain("Exception", log);
            // Parts are placed by SequenceId: the part carrying sequence 0 goes to Place1, then
            // sequence 1 to Place2, and so on.
            for (int sequence = 0; sequence < 3; sequence++)
            {
                var part = Enumerable.Range(1, 3).First(i => Scene.Find("RocketPart" + i).GetComponent<RocketPart>().SequenceId == sequence);
                Play("drop RocketPart" + part + " Place" + (sequence + 1), "wait 0.5");
            }
            Assert.All(Enumerable.Range(1, 3), i => Assert.Equal(RocketPartStatus.Installed, Scene.Find("RocketPart" + i).GetComponent<RocketPart>().Status));
            Play("wait 2");
            Assert.Contains("Sound: SoundEffects/act6/launch", TakeLog());
            WaitFor(() => CurrentPage == "WorkshopPage");
            Assert.Equal("1:6", Application.AppOptions.RewardsAssembleInfo);
        }

        [Fact]
        public void WhenTimeRunsOutTheRocketCrumblesAndTwoCrumblesAllowMoreTime()
        {
            OpenRocket();
            for (int attempt = 0; attempt < 2; attempt++)
            {
                Play("drop " + Tile(1, true) + " RocketPart1");
                // Twenty-nine seconds after a letter is attached the crash sound has played, and
                // five more give the fourth try-again and an empty part 1.
                Play("wait 29");
                Assert.Contains("Sound: SoundEffects/act6/crash", TakeLog());
                Play("wait 5");
                Assert.Contains("Sound: Unsuccess/try_again_4", TakeLog());
                Assert.StartsWith("_", Scene.Find("RocketPart1").GetComponentInChildren<UILabel>().text);
            }
            Assert.Equal(30, Application.AppOptions.CurrentTimeToCrumble);
        }
    }
}
