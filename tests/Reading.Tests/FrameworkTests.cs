/*
 * Checks the framework rules that pages rely on. Each test builds a few objects or the whole
 * scene, advances simulated time with Scene.Wait, and asserts on counters, captured values, the
 * console log or the navigation stack. The easing and options tests need no scene. The options
 * test reads its values back through a second OptionsProvider, so they must survive a fresh load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Timer;
using Example;
using reading.Scripts;
using UnityEngine;
using Xunit;
using Application = reading.Scripts.Application;

namespace Reading.Tests
{
    /// <summary>The framework rules that every page rests on.</summary>
    public class FrameworkTests : GameTest
    {
        [Fact]
        public void TimerTicksOnceUnlessLoopedAndStopsWhenItsObjectIsDisabled()
        {
            Start();
            var go = new GameObject("Timers");
            var once = go.AddComponent<DispatcherTimer>();
            var looped = go.AddComponent<DispatcherTimer>();
            int onceTicks = 0, loopedTicks = 0;
            once.Tick += (s, e) => onceTicks++;
            looped.Tick += (s, e) => loopedTicks++;
            once.Interval = looped.Interval = TimeSpan.FromSeconds(0.5);
            looped.IsLooped = true;
            looped.StopOnDisable = true;
            once.Begin();
            looped.Begin();

            Scene.Wait(0.4f);
            Assert.Equal(0, onceTicks);
            // By 1.6 seconds the one-shot timer has fired once, at 0.5. The looped one has fired
            // at 0.5, 1.0 and 1.5, which gives the 1 and the 3.
            Scene.Wait(1.2f);
            Assert.Equal(1, onceTicks);
            Assert.Equal(3, loopedTicks);

            // StopOnDisable makes disabling stop the looped timer. Enabling it again does not
            // restart it, so a further second adds no ticks.
            go.SetActive(false);
            go.SetActive(true);
            Scene.Wait(1);
            Assert.Equal(3, loopedTicks);
        }

        [Fact]
        public void StoryboardDelaysByBeginTimeReversesAndCompletesAfterItsLastChild()
        {
            Start();
            var storyboard = new GameObject("Animated").AddComponent<Storyboard>();
            var values = new List<double>();
            var animation = new DoubleAnimation {From = 0, To = 10, Duration = TimeSpan.FromSeconds(0.5), BeginTime = TimeSpan.FromSeconds(-0.5), AutoReverse = true};
            animation.Tick += values.Add;
            storyboard.Children.Add(animation);
            bool completed = false;
            storyboard.Completed += (s, e) => completed = true;
            storyboard.Begin();
            Assert.False(completed);

            // The checks fit a half-second delay, then a half-second rise to 10 and a half-second
            // return. So nothing arrives by 0.45 and the peak comes by 1.05 before completion.
            // Completion, ending on 0, comes by 1.55.
            Scene.Wait(0.45f);
            Assert.Empty(values);
            Scene.Wait(0.6f);
            Assert.Equal(10, Math.Round(values.Max()));
            Assert.False(completed);
            Scene.Wait(0.5f);
            Assert.True(completed);
            Assert.Equal(0, values[values.Count - 1]);
        }

        [Fact]
        public void EasingModesShapeTheCurve()
        {
            Assert.Equal(0.25, new QuadraticEase {EasingMode = EasingMode.EaseIn}.Ease(0.5), 6);
            // With no mode set, 0.5 maps to 0.75, which is 1 - (1 - 0.5)², the ease-out shape;
            // EaseIn above gives 0.5² = 0.25.
            Assert.Equal(0.75, new QuadraticEase().Ease(0.5), 6);
            Assert.Equal(0.5, new QuarticEase {EasingMode = EasingMode.EaseInOut}.Ease(0.5), 6);
            Assert.True(new BackEase {EasingMode = EasingMode.EaseIn, Amplitude = 2.5f}.Ease(0.3) < 0);
        }

        [Fact]
        public void OptionsComeBackAsTheTypesTheyWereSavedWith()
        {
            var options = new OptionsProvider();
            var launch = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Local);
            options.Save("FirstLaunchBlackFriday", launch);
            options.TutorialIsFinished = true;
            options.CurrentWordIndex = 7;
            options.RewardsGarageList = "1,2";
            options.RewardInWorkshopId = null;

            var reread = new OptionsProvider();
            Assert.Equal(launch, reread.FirstLaunchBlackFriday);
            Assert.True(reread.TutorialIsFinished);
            Assert.Equal(7, reread.CurrentWordIndex);
            Assert.Equal("1,2", reread.RewardsGarageList);
            Assert.Null(reread.RewardInWorkshopId);
            // EnableBackgroundMusic was never saved, so true here is its default.
            Assert.True(reread.EnableBackgroundMusic);
        }

        [Fact]
        public void SoundLinePlaysInOrderAndCallsBackAfterTheLastClip()
        {
            Start();
            TakeLog();
            bool done = false;
            Application.MediaPlayer.PlaySoundsLine(TimeSpan.FromSeconds(0.5), () => done = true, "a", "b");
            // Each wait brings exactly one new clip into the log, so the clips play one after
            // another. The callback runs only after "b" ends: it is still false at 2 seconds and
            // true by 2.6.
            Scene.Wait(1);
            Assert.Equal("Sound: a", TakeLog().Trim());
            Scene.Wait(1);
            Assert.Equal("Sound: b", TakeLog().Trim());
            Assert.False(done);
            Scene.Wait(0.6f);
            Assert.True(done);

            bool stoppedCallback = false;
            Application.MediaPlayer.PlaySound("c", () => stoppedCallback = true);
            // StopAllSounds must drop pending callbacks along with the sounds, so the callback for
            // "c" never runs.
            Application.MediaPlayer.StopAllSounds();
            Scene.Wait(2);
            Assert.False(stoppedCallback);
        }

        [Fact]
        public void GoBackClosesThePopupAtOnceThenReturnsToThePageBeneathInTheNextFrame()
        {
            Start();
            Play("tap PlayButton");
            var garage = NavigationControllerBase.Pages[1];
            Assert.False(Scene.Find("MainMenuPage") != null);

            garage.CreatePopUp();
            // With a popup open, GoBack only closes the popup, at once, and the page index stays
            // at 1, the garage.
            Application.NavigationController.GoBack();
            Assert.Empty(garage.PopUps);
            Assert.Equal(1, NavigationControllerBase.CurrentPageIndex);

            // The second GoBack sets the index to 0 at once. The garage page object is swapped for
            // the main menu only after one more frame.
            Application.NavigationController.GoBack();
            Assert.Equal(0, NavigationControllerBase.CurrentPageIndex);
            Assert.NotNull(Scene.Find("GaragePage"));
            Scene.Wait(Scene.FrameSeconds);
            Assert.NotNull(Scene.Find("MainMenuPage"));
            Assert.Null(Scene.Find("GaragePage"));
        }
    }
}
