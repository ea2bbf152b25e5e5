using System;
using System.IO;
using System.Linq;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Pages;
using Example;
using reading.Scripts;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Reading.Tests
{
    /// <summary>
    /// Each test gets its own PlayerPrefs file and its own log; Start builds the scene and runs
    /// frames until the splash screen has given way to the main menu.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        private readonly TextWriter _console = Console.Out;
        private StringWriter _log = new StringWriter();
        private string _earlierLog = "";
        protected readonly string PrefsFile = Path.GetTempFileName();

        protected GameTest()
        {
            File.Delete(PrefsFile);
            Environment.SetEnvironmentVariable("READING_PLAYERPREFS", PrefsFile);
            Console.SetOut(_log);
        }

        protected reading.Scripts.Application Start()
        {
            var app = Scene.Build();
            Scene.Wait(2.5f);
            return app;
        }

        /// <summary>What was logged since the last call.</summary>
        protected string TakeLog()
        {
            var text = _log.ToString();
            _earlierLog += text;
            _log = new StringWriter();
            Console.SetOut(_log);
            return text;
        }

        /// <summary>The page on top of the stack, once its transition has shown it.</summary>
        protected static string CurrentPage
        {
            get
            {
                var page = NavigationControllerBase.Pages[NavigationControllerBase.CurrentPageIndex];
                return page.gameObject.activeSelf ? page.name : null;
            }
        }

        /// <summary>Runs frames until the condition holds, failing after the given time.</summary>
        protected static void WaitFor(Func<bool> condition, float seconds = 20)
        {
            for (float t = 0; t < seconds && !condition(); t += Scene.FrameSeconds) Time.Step(Scene.FrameSeconds);
            Assert.True(condition());
        }

        /// <summary>
        /// Starts with toy 1 chosen and none of its parts (or those given), in the lite build or,
        /// with paid (the store set paid by the test itself), the full one, and opens the activity
        /// from the game menu.
        /// </summary>
        protected void OpenActivity(string button, bool paid = false, string assembleInfo = "1:")
        {
            new OptionsProvider().RewardsAssembleInfo = assembleInfo;
            DeviceNativePlugin.SetPaidForTest(paid);
            Start();
            Play("tap PlayButton", "wait 4", "tap " + button);
        }

        /// <summary>The hidden gesture: four fingers in the main menu's four corners show the cheat buttons.</summary>
        protected static void RevealCheatButtons()
        {
            Play("touch 5 5 5 1530 2043 1530 2043 5");
        }

        /// <summary>On the baseball page: waits for a ball with (or without) the asked word and taps it.</summary>
        protected void TapBall(bool right)
        {
            Func<Transform> ball = () => Scene.Find("BallsGenerator").transform.Cast<Transform>().FirstOrDefault();
            WaitFor(() => ball() != null, 60);
            const string asked = "Word To Find: ";
            var log = _earlierLog + _log;
            var word = log.Substring(log.LastIndexOf(asked) + asked.Length).Split('\n')[0].Trim();
            WaitFor(() => ball() != null && (ball().name == "Ball_" + word) == right, 60);
            Play("tap " + Scene.Find("BallsGenerator").transform.GetChild(0).name);
        }

        protected static void Play(params string[] lines)
        {
            foreach (var line in lines)
            {
                Host.Execute(line);
                Time.Step(Scene.FrameSeconds);
            }
        }

        public void Dispose()
        {
            DeviceNativePlugin.SetPaidForTest(false);
            Console.SetOut(_console);
            File.Delete(PrefsFile);
        }
    }
}
