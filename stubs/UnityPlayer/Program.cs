// Stand-in for the Unity player, which hosts the game: it creates a GameObject with the start
// component Bootstrap and runs frames through the engine stand-in at a fixed delta until it is
// stopped (Ctrl-C, or the frame or seconds limit given on its command line), printing what
// Debug.Log receives.
// Usage: mono UnityPlayer.exe [--frames N] [--seconds S]
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace UnityPlayer
{
    public static class Program
    {
        const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            var maxFrames = int.MaxValue;
            var maxSeconds = double.MaxValue;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--frames") maxFrames = int.Parse(args[i + 1]);
                else if (args[i] == "--seconds") maxSeconds = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                else { Console.Error.WriteLine("usage: UnityPlayer.exe [--frames N] [--seconds S]"); return 1; }
            }

            var stop = false;
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop = true; };
            Application.logMessageReceived += (text, stackTrace, type) =>
                Console.WriteLine(type == LogType.Log ? text : type + ": " + text);

            var game = new GameObject("Bootstrap");
            game.AddComponent<Bootstrap>();

            var clock = Stopwatch.StartNew();
            for (var frame = 0; !stop && frame < maxFrames && clock.Elapsed.TotalSeconds < maxSeconds; frame++)
            {
                var started = clock.Elapsed.TotalSeconds;
                Engine.RunFrame(FrameTime);
                var rest = FrameTime - (clock.Elapsed.TotalSeconds - started);
                if (rest > 0) Thread.Sleep(TimeSpan.FromSeconds(rest));
            }
            UnityEngine.Object.Destroy(game);
            Engine.RunFrame(FrameTime);
            return 0;
        }
    }
}
