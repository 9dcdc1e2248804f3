using System;
using System.Collections.Generic;
using Belsavel.Game;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Belsavel.Tests
{
    /// <summary>
    /// Starts the game as examples/Host does (a GameObject with AppStart, then frames) on an empty
    /// scene, and collects the errors and exceptions the engine logs.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> Errors = new List<string>();
        protected AppStart Start;

        protected GameTest()
        {
            EngineLoop.Reset();
            GameServerStandIn.Reset();
            Application.logMessageReceived += OnLog;
        }

        /// <summary>Creates the start and runs the given seconds of frames.</summary>
        protected AppStart StartGame(float seconds = 1f)
        {
            Start = new GameObject("AppStart").AddComponent<AppStart>();
            EngineLoop.Run(seconds);
            return Start;
        }

        protected static void Run(float seconds)
        {
            EngineLoop.Run(seconds);
        }

        private void OnLog(string text, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            {
                Errors.Add(text);
            }
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            EngineLoop.Reset();
        }
    }
}
