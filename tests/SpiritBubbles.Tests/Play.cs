using System;
using System.IO;
using SpiritBubbles.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SpiritBubbles.Tests
{
    /// <summary>Starts the game as the host does, in a save folder of its own, and plays typed commands.</summary>
    public sealed class Play : IDisposable
    {
        public readonly StringWriter Log = new StringWriter();
        public readonly Game Game;
        public readonly string SaveFolder;

        public Play(string saveFolder = null)
        {
            // Passing an earlier Play's folder makes this one start from that save.
            SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "sb-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SaveFolder);
            // Environment variables are process-wide, hence the assembly-wide switch that runs
            // tests one at a time.
            Environment.SetEnvironmentVariable("SPIRITBUBBLES_DATA_DIR", SaveFolder);
            Game = new Game(Log);
            Game.Start();
        }

        /// <summary>Runs the commands (one per line) and returns what the screen shows afterwards.</summary>
        public string Do(string commands)
        {
            Game.Run(new StringReader(commands));
            return Game.Screen();
        }

        /// <summary>From level 1's start dialog, plays the level and wins it as a player does (ElementsTests.PlayToGoal); then
        /// the fireworks and the results play.</summary>
        public string WinLevel1()
        {
            Do("tap playButton\nwait 8\ntap continueButton\nwait 3");
            ElementsTests.PlayToGoal(this, 8);
            return Do("wait 30");
        }

        /// <summary>
        /// Stops the game only; the save folder stays so another Play can reopen it.
        /// </summary>
        public void Dispose()
        {
            Game.Stop();
        }
    }
}
