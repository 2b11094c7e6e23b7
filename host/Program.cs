// The start: starts the web-server stand-in, points the app at it, opens the splash scene and runs
// the player loop at real time (a frame about every 33 ms), printing the app's log.
// Usage: dotnet run --project host [-- --seconds N]
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            double seconds = -1;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--seconds")
                    seconds = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
            }
            using (var server = new Server.AppServer())
            {
                server.Log = s => Console.WriteLine("[server] " + s);
                EngineLoop.Log = s => Console.WriteLine("[app] " + s);
                Scenes.Log = s => Console.WriteLine("[host] " + s);
                Scenes.Setup(server.Start());
                Scenes.OpenSplash();
                var clock = Stopwatch.StartNew();
                double frame = Time.FrameStep, next = 0;
                while (seconds < 0 || clock.Elapsed.TotalSeconds < seconds)
                {
                    EngineLoop.Step();
                    // A late frame is not made up for with a burst of frames.
                    next = Math.Max(next + frame, clock.Elapsed.TotalSeconds - frame);
                    double wait = next - clock.Elapsed.TotalSeconds;
                    if (wait > 0)
                        Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
            return 0;
        }
    }
}
