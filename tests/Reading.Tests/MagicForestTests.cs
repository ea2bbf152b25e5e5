/*
 * Plays the forest activity, where rock letters are dropped into four pots to make words of one
 * family and the filled pots are poured into a cauldron. RockFor reads the word list to find a
 * rock whose letter does or does not start a word of the family, and FillAndPourThePots uses it to
 * finish a round. Both read the live scene, so they must run after the pots and rocks exist. The
 * tests check the wizard's family announcement, the wrong-letter hint, the stars filled per pot,
 * the reward progress and that activity sounds stop on the workshop page. One test checks the
 * point test of a VerticalAngle zone directly.
 */
using System.Linq;
using Assets.CyneTec.Unity3D.NGUI.ProgressTools;
using Example;
using reading.Scripts;
using reading.Scripts.Models;
using reading.Scripts.Models.MagicForest;
using reading.Scripts.Models.MagicForest.DebugTool;
using UnityEngine;
using Xunit;
using Application = reading.Scripts.Application;

namespace Reading.Tests
{
    public class MagicForestTests : GameTest
    {
        /// <summary>The rock whose letter begins a word of the pots' family, or one whose letter does not.</summary>
        private static string RockFor(string family, bool right)
        {
            // The family must match the FamilySuffix of some task in MagicForestTasks, or First
            // throws.
            var correct = ListWords.MagicForestTasks.First(f => f.FamilySuffix == family).CorrectLetters;
            // Only Rock1 to Rock4 are searched, and First throws when none fits. For example, with
            // right set to false the first rock whose letter is not among the correct letters is
            // returned.
            return Enumerable.Range(1, 4).Select(i => "Rock" + i)
                .First(rock => correct.Contains(Scene.Find(rock).GetComponent<Rock>().Letter) == right);
        }

        /// <summary>Fills the four pots with right letters and pours them; gives their family.</summary>
        private string FillAndPourThePots()
        {
            // Substring(1) drops the label's first character, leaving the family; a label "xat"
            // would give "at".
            var family = Scene.Find("Pot1").GetComponent<Pot>().WordLabel.text.Substring(1);
            // The right rock is looked up again before every drop, and the three-second wait lets
            // the pot show its word first.
            for (int pot = 1; pot <= 4; pot++) Play("drop " + RockFor(family, true) + " Pot" + pot, "wait 3");
            for (int pot = 1; pot <= 4; pot++)
            {
                Play("drop Pot" + pot + " Cauldron");
                // The lambda reads the loop variable within the same iteration, so it watches the
                // pot just poured, and the next pour starts only after it is back.
                WaitFor(() => Scene.Find("Pot" + pot).GetComponent<Pot>().CurrentState == PotStates.Returned);
            }
            return family;
        }

        [Fact]
        public void BetweenFamiliesTheWizardNamesTheFamilyOfTheNewPots()
        {
            // Progress "1:5" is passed in, so the first round ends in the workshop and then the
            // game menu, and the second visit gets a fresh set of pots.
            OpenActivity("MagicForestButton", paid: true, assembleInfo: "1:5");
            Play("wait 10");
            FillAndPourThePots();
            WaitFor(() => CurrentPage == "WorkshopPage");
            WaitFor(() => CurrentPage == "GameMenuPage");

            Play("tap MagicForestButton", "wait 10");
            var family = FillAndPourThePots();
            // The log so far is dropped, so the log of the twenty-second wait holds only what
            // follows the second round.
            TakeLog();
            Play("wait 20");
            var log = TakeLog();
            var next = Scene.Find("Pot1").GetComponent<Pot>().WordLabel.text.Substring(1);
            Assert.Contains("Sound: act5/act5_family_" + next, log);
            Assert.DoesNotContain("act5_family_" + family, log);
        }

        [Fact]
        public void AVerticalAngleZoneHoldsThePointsLeftOfItsVerticalLineAndAboveItsHorizontalOne()
        {
            Start();
            // The zone is built bare on a new object, and the short wait lets Unity run its
            // start-up before ContainsPoint is called. With StartPoint (100, 0) and AngleRight 90,
            // the point (50, 10) is left and above and so inside, (150, 10) is to the right, and
            // (50, -10) is below.
            var zone = new GameObject("Zone").AddComponent<VerticalAngle>();
            zone.StartPoint = new Vector2(100, 0);
            zone.AngleRight = 90;
            Scene.Wait(0.1f);
            Assert.True(zone.ContainsPoint(new Vector2(50, 10)));
            Assert.False(zone.ContainsPoint(new Vector2(150, 10)));
            Assert.False(zone.ContainsPoint(new Vector2(50, -10)));
        }

        [Fact]
        public void RightLettersFillThePotsAndPouringThemIntoTheCauldronEndsTheRound()
        {
            OpenActivity("MagicForestButton", paid: true);
            Play("wait 10");
            var family = Scene.Find("Pot1").GetComponent<Pot>().WordLabel.text.Substring(1);
            Assert.Contains("Sound: act5/act5_family_" + family, TakeLog());

            // A rock with a wrong letter is dropped first, which must give the inc1 hint.
            Play("drop " + RockFor(family, false) + " Pot1", "wait 1");
            Assert.Contains("Sound: act5/act5_intro_inc1", TakeLog());
            for (int pot = 1; pot <= 4; pot++)
            {
                var rock = RockFor(family, true);
                var letter = Scene.Find(rock).GetComponent<Rock>().Letter;
                Play("drop " + rock + " Pot" + pot, "wait 3");
                Assert.Equal(letter + family, Scene.Find("Pot" + pot).GetComponent<Pot>().Word);
                Assert.Contains("Sound: shared/act4_5_6_word_" + letter + family, TakeLog());
            }
            Assert.NotNull(Scene.Find("Bubbles"));

            var stars = Scene.Find("ProgressBar").GetComponent<ProgressBar>();
            // The log is gathered across all four pours, because each TakeLog returns only new
            // entries and the mixing sound may fall in any of them.
            var log = "";
            for (int pot = 1; pot <= 4; pot++)
            {
                var word = Scene.Find("Pot" + pot).GetComponent<Pot>().Word;
                Play("drop Pot" + pot + " Cauldron");
                // Each pour must fill one more star before the next pot is dropped.
                WaitFor(() => stars.FilledCount == pot);
                log += TakeLog();
                Assert.Contains("Sound: shared/act4_5_6_word_" + word, log);
            }
            Play("wait 3.5");
            Assert.Contains("Sound: act5/cauldron mixing", log);
            Assert.DoesNotContain("act5/act5_intro_L", log);
            // The pattern match fails the assertion if Application.Current is not the game's
            // Application type.
            Assert.True(Application.Current is Application app && app.RealFireworks.Any(fireworks => fireworks.enableEmission));
            WaitFor(() => CurrentPage == "WorkshopPage");
            Assert.Equal("1:5", Application.AppOptions.RewardsAssembleInfo);
            Play("wait 2.5");
            log = TakeLog();
            // Only the part of the log after the workshop page entry is searched; IndexOf returns
            // -1 if that entry is absent, and Substring would then throw.
            Assert.DoesNotContain("Sound: act5/", log.Substring(log.IndexOf("Page: WorkshopPage")));
            Play("drop NewPart Place5");
            WaitFor(() => CurrentPage == "GameMenuPage");
        }
    }
}
