using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.gameplay;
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
            SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "sb-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SaveFolder);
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

        /// <summary>From level 1's start dialog, plays the level and wins it: each loaded bubble is shot at the bottom row's pair of
        /// its colour (the middle one straight up, the right one under its golden hinge, the left one under the other) until the
        /// level is won; then the fireworks and the results play. (Which colour each pair has is random.)</summary>
        public string WinLevel1()
        {
            Do("tap playButton\nwait 8\ntap continueButton\nwait 3");
            var gameplay = UnityEngine.Object.FindObjectOfType<GameplayContextBootstrap>();
            var bubbles = gameplay.context.injectionBinder.GetInstance<LevelModel>().gridNodeList.Select(n => n.BubbleData).Where(b => b != null);
            var targets = new Dictionary<BubbleColor, string>();
            foreach (var (x, target) in new[] { (4, "5.5 13.4"), (7, "7.5 13.4"), (2, "3.5 13.4") }) {
                var at = new IntVector2(x, 15);
                targets[bubbles.First(b => gameplay.bubblesEngine.hexGrid.ToGridPosition(gameplay.bubblesEngine.GetBubblePosition(b)).Equals(at)).color] = target;
            }
            var cannon = gameplay.context.injectionBinder.GetInstance<CannonModel>();
            for (int shot = 0; shot < 8 && UnityEngine.Object.FindObjectOfType<CeremonialYouWonRoot>() == null; shot++) {
                Do("shoot " + targets[cannon.CurrentBubble.color] + "\nwait 3");
            }
            return Do("wait 30");
        }

        public void Dispose()
        {
            Game.Stop();
        }
    }
}
