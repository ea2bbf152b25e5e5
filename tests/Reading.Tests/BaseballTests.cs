/*
 * Plays the baseball activity in the paid build. A miss must leave the score at 0 and play the
 * retry sounds. One hit with the asked word must then score 1, open the workshop page and record
 * part 4 of toy 1 as earned.
 */
using Example;
using NGUI.Scripts.UI;
using Xunit;

namespace Reading.Tests
{
    public class BaseballTests : GameTest
    {
        [Fact]
        public void HittingTheBallWithTheAskedWordScoresAndEarnsPartFour()
        {
            OpenActivity("BaseballButton", paid: true);
            WaitFor(() => Scene.Find("BallsGenerator").transform.childCount > 0);
            TakeLog();
            Scene.Wait(4.1f);
            Assert.Contains("Sound: act4/baseball_shoot", TakeLog());

            TapBall(false);
            Scene.Wait(3);
            var log = TakeLog();
            Assert.Contains("Sound: act4/baseball_bat_swing", log);
            Assert.Contains("Sound: act4/act4_intro2", log);
            Assert.Contains("Sound: Unsuccess/try_again_", log);
            Assert.Equal("0", Scene.Find("Scoreboard").GetComponent<UILabel>().text);

            TapBall(true);
            Assert.Equal("1", Scene.Find("Scoreboard").GetComponent<UILabel>().text);
            WaitFor(() => CurrentPage == "WorkshopPage");
            log = TakeLog();
            Assert.Contains("Sound: SoundEffects/act4/kids_cheering", log);
            Assert.Contains("Analytics: reward_#1_piece_#4_received", log);
            // OpenActivity stored "1:", toy 1 with no parts, so "1:4" shows that the hit added
            // part 4.
            Assert.Equal("1:4", reading.Scripts.Application.AppOptions.RewardsAssembleInfo);
        }
    }
}
