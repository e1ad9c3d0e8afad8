using System.IO;
using SpiritBubbles.Host;
using Xunit;

namespace SpiritBubbles.Tests
{
    public class HostTests
    {
        [Fact]
        public void FramesAdvanceTheSimulatedClockAndQuitEndsTheRun()
        {
            var output = new StringWriter();
            var game = new Game(output);
            game.Start();
            game.Run(new StringReader("frames 10\nwait 0.5\nquit\nframes 100\n"));
            game.Stop();

            Assert.Equal(40, UnityEngine.Time.frameCount);
            Assert.True(game.Quit);
        }
    }
}
