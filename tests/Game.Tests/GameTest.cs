using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts the game from a fresh stand-in world with its own player prefs file.</summary>
    public abstract class GameTest : IDisposable
    {
        readonly string prefs = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N") + ".json");

        protected GameTest(TheDataManager.MODE mode = TheDataManager.MODE.Release)
        {
            PlayerPrefs.FilePath = prefs;
            Host.Reset();
            Scenes.Start(mode);
        }

        protected static DataPlayer Player { get { return TheDataManager.Instance.THE_DATA_PLAYER; } }

        /// <summary>Runs a command line of the example and returns what it printed.</summary>
        protected static string Run(string line) { return Example.Program.Run(line); }

        /// <summary>Quits and starts the program again on the same saved prefs.</summary>
        protected static void Restart()
        {
            Host.Reset();
            Scenes.Start();
        }

        protected static void Play(TheEnumManager.GAME_MODE mode)
        {
            Run(mode == TheEnumManager.GAME_MODE.campain ? "click buPlayMode_Campain" : "click buPlayMode_Nightmare");
            Host.Run(1f);
        }

        public void Dispose()
        {
            Host.Reset();
            File.Delete(prefs);
        }
    }
}
