/*
 * Checks core game services after StartGame from the GameTest base: level lookup, order board loot
 * keys, HUD stack callbacks, delivery of queued change events, the fallback for unparsable game
 * data, and EventManager routing. The malformed-data test points Resources.Root at a temporary
 * folder before starting and restores it in a finally block, so other tests load their usual data.
 */
using System.Collections.Generic;
using System.IO;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using GameServer;
using UnityEngine;
using Xunit;

namespace Belsavel.Tests
{
    public class CoreTests : GameTest
    {
        [Fact]
        public void LevelScheduleGivesLevelAndProgressFromExperience()
        {
            StartGame();
            LevelScheduleManager schedule = LevelScheduleManager.Instance;

            Assert.Equal(2, schedule.GetLevelForExperience(20));
            Assert.Equal(0.5f, schedule.GetExperiencePercentage(2, 40));
            Assert.Equal(1f, schedule.GetExperiencePercentage(7, 500));
        }

        [Fact]
        public void OrderBoardLootKeyIsTheHighestLevelAtOrBelow()
        {
            StartGame();
            OrderBoardLootSchedule schedule = OrderBoardLootSchedule.Instance;

            // Level 0 is below every entry, so no key is found; levels 3 and 9 each get the entry
            // with the highest level not above them.
            Assert.Equal("", schedule.GetLootEntryKeyForLevel(0));
            Assert.Equal("orderboard_loot_low", schedule.GetLootEntryKeyForLevel(3));
            Assert.Equal("orderboard_loot_high", schedule.GetLootEntryKeyForLevel(9));
        }

        [Fact]
        public void HudStackKeepsDistinctStatesAndTellsPopAndRemove()
        {
            StartGame();
            List<string> changes = new List<string>();
            HUDStack stack = HUDStack.Instance;
            // Each callback records the action name and the stack index it touched, so one
            // assertion can check the whole sequence.
            stack.OnStackChanged = (action, index) => changes.Add(action + ":" + index);

            stack.Initialize(HUDStack.State.Idle);
            stack.Push(HUDStack.State.Currency);
            // Pushing a state already on the stack is ignored, which is why the expected list has
            // no entry for this call and Edit lands at index 2.
            stack.Push(HUDStack.State.Currency);
            stack.Push(HUDStack.State.Edit);
            // Removing a state below the top reports Remove, while removing the top one (Edit, now
            // at index 1) reports Pop.
            stack.Remove(HUDStack.State.Currency);
            stack.Remove(HUDStack.State.Edit);

            Assert.Equal(new[] { "Push:0", "Push:1", "Push:2", "Remove:1", "Pop:1" }, changes);
            Assert.Equal(HUDStack.State.Idle, stack.CurrentState);
        }

        [Fact]
        public void ChangeEventsReachTheServerInOrder()
        {
            StartGame();

            ChangeEventController.Instance.AddChangeEvent(new DiscardIngredientChangeEventMessage(11, 2));
            ChangeEventController.Instance.AddChangeEvent(new BuyAllItemsChangeEventMessage(1001) { targetItemId = 5 });
            // Queued events are sent only while the game runs, so a short run delivers both in the
            // order they were added.
            Run(0.1f);

            List<GameServerStandIn.ReceivedChangeEvent> received = GameServerStandIn.Instance.ChangeEvents;
            Assert.Equal(new[] { "DiscardIngredientChangeEventMessage", "BuyAllItemsChangeEventMessage" }, received.ConvertAll(e => e.Name));
            // Payload holds the message's protobuf bytes; decoding them shows that the constructor
            // argument and targetItemId were both sent.
            BuyAllItemsChangeEventMessage sent = ProtoBuf.Serializer.Deserialize<BuyAllItemsChangeEventMessage>(new MemoryStream(received[1].Payload));
            Assert.Equal(1001, sent.source);
            Assert.Equal(5, sent.targetItemId);
        }

        [Fact]
        public void GameDataFileMissingOrMalformedGivesNoData()
        {
            string root = Path.Combine(Path.GetTempPath(), "belsavel-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "GameContext"));
            // The JSON is cut off mid array so parsing fails; no order board file is written at
            // all.
            File.WriteAllText(Path.Combine(root, "GameContext", "LevelScheduleManager.json"), "{ \"maxExp\": [ 1,");
            Resources.Root = root;
            try
            {
                StartGame();
                // Startup errors are dropped here, so the single error counted below comes from
                // the level schedule lookup.
                Errors.Clear();

                Assert.False(LevelScheduleManager.Instance.HasData());
                Assert.Single(Errors);
                Assert.False(OrderBoardLootSchedule.Instance.HasData());
                // With no data the level lookup returns 0 instead of throwing.
                Assert.Equal(0, LevelScheduleManager.Instance.GetLevelForExperience(50));
            }
            finally
            {
                Resources.Root = null;
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Records the item id of each event it receives; the cast holds because it attaches only
        /// to UpdateHaveItemEvent.
        /// </summary>
        private class Listener : IEventListener
        {
            public readonly List<int> Received = new List<int>();

            public void AttachToEvents()
            {
                EventManager.AttachListenerToEvent(UpdateHaveItemEvent.GetSharedEvent(), this);
            }

            public void OnEventReceived(IEvent e)
            {
                Received.Add(((UpdateHaveItemEvent)e).ItemId);
            }

            public void DetachFromEvents()
            {
                EventManager.DetachListenerForEvent(UpdateHaveItemEvent.GetSharedEvent(), this);
            }
        }

        [Fact]
        public void EventsReachAttachedListenersOfTheirTypeOnly()
        {
            Listener listener = new Listener();
            listener.AttachToEvents();
            EventManager.BroadcastEvent(new UpdateHaveItemEvent(4));
            // A DiscoveryEvent does not reach a listener of another event type, and the broadcast
            // after detaching is not received, leaving only 4.
            EventManager.BroadcastEvent(new DiscoveryEvent(9));
            listener.DetachFromEvents();
            EventManager.BroadcastEvent(new UpdateHaveItemEvent(5));

            Assert.Equal(new[] { 4 }, listener.Received);
        }
    }
}
