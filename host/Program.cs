// The start: `dotnet run --project host` (commands on standard input) or `dotnet run --project host -- FILE`.
using System;
using System.IO;

namespace SpiritBubbles.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var game = new Game(Console.Out);
            game.Start();
            using (TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In) {
                game.Run(input);
            }
            game.Stop();
            return 0;
        }
    }
}
