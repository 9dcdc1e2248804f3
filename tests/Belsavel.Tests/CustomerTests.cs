using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.UI;
using GameServer;
using PushNotifications;
using UnityEngine;
using Xunit;
using static Belsavel.Tests.CookingTests;

namespace Belsavel.Tests
{
    /// <summary>Customers coming through the door to the counters and the table; loot customers.</summary>
    public class CustomerTests : GameTest
    {
        /// <summary>
        /// Loot customer ids shared by the arrival and reminder tests; the draw test excludes one
        /// of them to count picks of the other.
        /// </summary>
        private const int kFoodCritic = 11;
        private const int kFoodBlogger = 12;

        /// <summary>Runs frames until the search finds something (at most a minute).</summary>
        private static T Await<T>(Func<T> search) where T : class
        {
            // Searches before each 0.1-second step and stops at the first non-null result. The 600
            // steps cap the wait at 60 simulated seconds, after which the final search returns
            // null if nothing turned up, so the caller's assertion fails instead of the loop
            // running on.
            for (int i = 0; i < 600 && search() == null; i++)
            {
                Run(0.1f);
            }
            return search();
        }

        private static int Cash
        {
            get { return UserInfo.Instance.Cash; }
        }

        private static int ChangeEvents(string name)
        {
            return GameServerStandIn.Instance.ChangeEvents.Count(e => e.Name == name);
        }

        private static Customer Seated()
        {
            // A positive EatingStartTime marks a customer who reached the table and began eating;
            // Await gives null after its cap if none did.
            return Await(() => UnityEngine.Object.FindObjectsOfType<Customer>().FirstOrDefault(c => c.EatingStartTime > 0));
        }

        /// <summary>
        /// Records the customer item id of every event it receives; the cast relies on it being
        /// attached only to TapLootCustomerCTATimesEvent, as AttachToEvents does.
        /// </summary>
        private class Listener : IEventListener
        {
            public readonly List<int> Tapped = new List<int>();

            public void OnEventReceived(IEvent e)
            {
                Tapped.Add(((TapLootCustomerCTATimesEvent)e).CustomerItemId);
            }

            public void AttachToEvents()
            {
                EventManager.AttachListenerToEvent(new TapLootCustomerCTATimesEvent(0), this);
            }

            public void DetachFromEvents()
            {
                // Detaches with the same 0-id instance form used to attach, so both calls name the
                // same event.
                EventManager.DetachListenerForEvent(new TapLootCustomerCTATimesEvent(0), this);
            }
        }

        [Fact]
        public void ACustomerTakesAServingSitsEatsAndTips()
        {
            StartGame(2.5f);
            CounterCellBehaviour counter = BurgersOnACounter();

            Customer customer = Await(() => Find<Customer>());
            Assert.True(customer.HasFood);
            // Taking a serving lowers the counter's order quantity; 3 is what remains after this
            // customer's grab.
            Assert.Equal(3, counter.TotalOrderQuantity);
            Assert.Equal(NPCSpawnHolder.GetSpawnTransform(), customer.transform.parent);

            TableCellBehaviour table = Find<TableCellBehaviour>();
            // The table's private _food object appears once the meal is set down and is gone again
            // after eating, as checked below.
            Assert.NotNull(Await(() => Field<GameObject>(table, "_food")));
            Assert.Equal(1, ChangeEvents("ServeFoodChangeEventMessage"));
            Assert.Same(customer, table.NPCHoldingReservation);

            FloatingTextView tip = Await(() => Find<FloatingTextView>());
            // 470 is the cash after the counter setup and 9 the tip; the floating text shows the
            // same +9.
            Assert.Equal(470 + 9, Cash);
            Assert.Equal("+9", Field<FontController>(tip, "_label").text);
            Assert.Null(Field<GameObject>(table, "_food"));
            // A destroyed Unity object compares false, so the lambda yields a value only once the
            // customer is gone.
            Await(() => customer ? null : "gone");
            // Leaving must release the table reservation so that a later customer can sit.
            Assert.Null(table.NPCHoldingReservation);
            Assert.Empty(Errors);
        }

        [Fact]
        public void CustomersComeOnlyWhileACounterHoldsFood()
        {
            StartGame(2.5f);

            // Twelve seconds pass with no stocked food, and no NPC of any kind may spawn.
            Run(12f);

            Assert.Null(Find<NPC>());
        }

        [Fact]
        public void WhileTheTableIsTakenNoOneElseSitsButAServedCustomerStillTips()
        {
            StartGame(2.5f);
            CounterCellBehaviour counter = BurgersOnACounter();
            Customer first = Seated();
            // No chair waypoint is free while the first customer sits, which is what keeps a
            // second customer from sitting.
            Assert.Empty(NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.Chair));

            int cash = Cash;
            Customer second = null;
            // Spawns a second customer straight from the prefab instead of waiting for one to
            // arrive; the callback fills second.
            PrefabLoader.InstantiateOnObject(null, "Customer", npc => second = npc.GetComponent<Customer>());
            Run(1f);

            Assert.Equal(2, counter.TotalOrderQuantity);
            Assert.False(second.HasFood);
            // The first customer's 9 tip still arrives within the same second, so eating and
            // tipping go on while the table is held.
            Assert.Equal(cash + 9, Cash);
            Assert.Same(first, Find<TableCellBehaviour>().NPCHoldingReservation);
        }

        [Fact]
        public void ACounterWithoutServingsGivesNoMealAndNoTip()
        {
            StartGame(2.5f);
            CounterCellBehaviour counter = UnityEngine.Object.FindObjectsOfType<CounterCellBehaviour>().First();
            // Places item 1001 with 0 servings, so the counter holds food but has nothing to hand
            // out.
            counter.PlaceFood(1001, 0);
            Customer customer = new GameObject("Customer").AddComponent<Customer>();

            Assert.False(customer.GrabFoodFromCounter(counter));
            // Called without a successful grab, it must neither give food nor pay; cash stays at
            // the starting 500.
            customer.RemoveFoodFromTable();

            Assert.False(customer.HasFood);
            Assert.Equal(500, Cash);
        }

        [Fact]
        public void CustomersLeaveWithABoardUpdateOrTheirDoor()
        {
            StartGame(2.5f);
            BurgersOnACounter();
            Customer customer = Await(() => Find<Customer>());
            // Pushing the login board back as a context update rebuilds the board, and the
            // customer on it is gone within one frame.
            Belsavel.Core.GameContext.GameContextController.UpdateGameContext(new Dictionary<string, object>
            {
                { "Board", Newtonsoft.Json.Linq.JObject.Parse(GameServerStandIn.Instance.Login())["Board"] },
            });
            Run(0.1f);
            Assert.False(customer);

            customer = Await(() => Find<Customer>());
            // Removing the cell of item 700, which the door test reads as the door, also removes
            // the walking customer, and six more seconds bring no NPC back.
            BoardManager.Instance.RemoveCell(CellOf(700));
            Run(0.1f);

            Assert.False(customer);
            Run(6f);
            Assert.Null(Find<NPC>());
        }

        [Fact]
        public void TheDoorCountsCustomersGoingThroughAndStopsWithThem()
        {
            StartGame(2.5f);
            Animator door = CellOf(700).GetComponent<Animator>();
            BurgersOnACounter();

            Customer customer = Await(() => Find<Customer>());
            // The door's animator counts NPCs passing through it: 1 while the customer enters, 0
            // once seated, and 1 again on the way out.
            Assert.Equal(1, door.GetInteger("NPCsGoingThroughCount"));
            Assert.NotNull(Seated());
            Assert.Equal(0, door.GetInteger("NPCsGoingThroughCount"));
            // Tapping the cell of item 200 opens the CookingView, which keeps navigation paused
            // until its close button is clicked.
            Tap(CellOf(200));
            Assert.True(door.GetBool("NavigationIsPaused"));
            Click(Field<UnityEngine.UI.Button>(Find<CookingView>(), "_closeButton"));
            Assert.False(door.GetBool("NavigationIsPaused"));

            Assert.NotNull(Await(() => door.GetInteger("NPCsGoingThroughCount") == 1 ? "going out" : null));
            Await(() => customer ? null : "gone");
            Assert.Equal(0, door.GetInteger("NPCsGoingThroughCount"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheDoorHidesTheWallItHangsOn()
        {
            StartGame(1f);
            // A wall of item 900 at x 3; attaching the decoration of the cell of item 700 must
            // switch off this wall's renderer.
            Cell wall = BoardManager.Instance.CreateItem(900);
            wall.CellInfo.BaseCell.x = 3;
            BoardManager.Instance.AddCell(wall);

            WallBlock.AttachDecoration(CellOf(700));

            Assert.False(wall.GetComponent<MeshRenderer>().enabled);
        }

        [Fact]
        public void FoodInHandHidesWhileTheCustomersWait()
        {
            StartGame(2.5f);
            BurgersOnACounter();
            DisableRendererOnNavigationPaused food = Await(() => Find<DisableRendererOnNavigationPaused>());
            MeshRenderer renderer = food.GetComponent<MeshRenderer>();

            Tap(CellOf(200));
            Assert.False(renderer.enabled);
            // Unmerging the mesh must not turn the renderer back on while navigation stays paused.
            MeshBakerManager.SetMerged(food.gameObject, false);
            Assert.False(renderer.enabled);
            Click(Field<UnityEngine.UI.Button>(Find<CookingView>(), "_closeButton"));

            Assert.True(renderer.enabled);
            Assert.Empty(Errors);
        }

        [Fact]
        public void LootCustomersAreDrawnByTheirArrivalChances()
        {
            StartGame(1f);
            LootCustomerManager manager = LootCustomerManager.Instance;
            LootCustomerMessage critic = LootCustomerList.Instance.LoadById(kFoodCritic);
            // The arrival chance is 60 with no recorded leave time. It drops to 40 thirty seconds
            // after a leave and to 0 ten seconds after one, so the chance grows with time since
            // the last visit.
            Assert.Equal(60, manager.SpawnProbability(critic));
            UserLootCustomerList.Instance.UpdateLastLeaveTime(kFoodCritic, TimeUtils.Now - 30);
            Assert.Equal(40, manager.SpawnProbability(critic));
            UserLootCustomerList.Instance.UpdateLastLeaveTime(kFoodCritic, TimeUtils.Now - 10);
            Assert.Equal(0, manager.SpawnProbability(critic));

            // Fixing both ends of the first schedule's chance to 1 and clearing the leave time
            // leaves each draw to the seeded random sequence.
            critic.spawnSchedules[0].arrivalProbabilityMin = critic.spawnSchedules[0].arrivalProbabilityMax = 1;
            UserLootCustomerList.Instance.UpdateLastLeaveTime(kFoodCritic, 0);
            UnityEngine.Random.InitState(7);
            // The list names customers to leave out; 5100 seeded draws that exclude the blogger
            // must pick the critic between 60 and 140 times.
            int critics = Enumerable.Range(0, 5100).Count(i => manager.PossibleLootCustomerItemId(new List<int> { kFoodBlogger }) == kFoodCritic);

            Assert.InRange(critics, 60, 140);
            // With both loot customers excluded, no candidate is left and the draw returns 0.
            Assert.Equal(0, manager.PossibleLootCustomerItemId(new List<int> { kFoodCritic, kFoodBlogger }));
        }

        [Fact]
        public void TappingALootCustomerDropsItsLootOncePerVisit()
        {
            StartGame(2.5f);
            Listener listener = new Listener();
            listener.AttachToEvents();
            UnityEngine.Random.InitState(3);
            BurgersOnACounter();
            LootCustomer customer = Await(() => Find<LootCustomer>());

            // The second tap must be ignored: one change event, one listener entry, one item 1200
            // in storage, and the leave time set to now.
            Tap(customer);
            Tap(customer);

            Assert.Equal(1, ChangeEvents("LootCustomerCTATappedChangeEventMessage"));
            Assert.Equal(new[] { customer.customerItemId }, listener.Tapped);
            Assert.Equal(TimeUtils.Now, UserLootCustomerList.Instance.LoadById(customer.customerItemId).LastLeaveTime);
            Assert.Equal(1, BoardStorageManager.Instance.GetNumberInStorage(1200));
            listener.DetachFromEvents();
            Assert.Empty(Errors);
        }

        [Fact]
        public void EachSpecialCustomerWaitingGetsAReminder()
        {
            StartGame(2.5f);
            UserLootCustomerList.Instance.UpdateLastLeaveTime(kFoodCritic, TimeUtils.Now - 100);

            // Pausing the engine loop is what schedules the reminders; category 4 must hold
            // exactly one, for the blogger, due in 60 seconds.
            EngineLoop.Pause(true);

            var reminder = PushNotificationService.Scheduled.Single(n => n.Category == 4);
            Assert.Equal("Food Blogger is waiting for you!", reminder.Message);
            Assert.Equal(60, reminder.Delay);
        }
    }
}
