using System;
using System.IO;
using Example;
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
            _log = new StringWriter();
            Console.SetOut(_log);
            return text;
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
            Console.SetOut(_console);
            File.Delete(PrefsFile);
        }
    }
}
