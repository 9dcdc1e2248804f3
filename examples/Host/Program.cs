using System;
using System.Globalization;
using Belsavel.Game;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Does Unity's part and nothing more: makes the scene's one object, with AppStart on it, and
    /// runs frames for the seconds given on the command line (10 by default).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
            new GameObject("AppStart").AddComponent<AppStart>();
            EngineLoop.Run(seconds);
            Console.WriteLine("Host: ran " + Time.frameCount + " frames, " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s");
            return 0;
        }
    }
}
