using System;
using System.Collections.Generic;
using System.Reflection;
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.InputHandling;
using Belsavel.UI;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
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
            Store.StoreStandIn.Reset();
            Soomla.Profile.SoomlaProfile.Reset();
            PlatformGames.PlatformGameServices.Reset();
            PushNotifications.PushNotificationService.Reset();
            Analytics.JalneLioEndpoint.Sent.Clear();
            FastSimulationManager.disabled = false;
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

        /// <summary>The live component of the type (a shown view, a manager), or null.</summary>
        protected static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        /// <summary>The board cell holding the item.</summary>
        protected static Cell CellOf(int itemId)
        {
            return Cell.GetCellWithItemId(itemId);
        }

        /// <summary>A player's tap on a board object, then a frame.</summary>
        protected static void Tap(Component target)
        {
            target.GetComponent<TappableObject>().Tap();
            Run(0.1f);
        }

        /// <summary>A view's serialized field (its buttons, labels, parts), read as the player sees it.</summary>
        protected static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>The text of a view's label field.</summary>
        protected static string Text(object owner, string name)
        {
            return Field<FontController>(owner, name).text;
        }

        /// <summary>A player's tap on a button, then a frame.</summary>
        protected static void Click(Button button)
        {
            button.onClick.Invoke();
            Run(0.1f);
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
