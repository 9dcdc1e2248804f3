/*
 * An NPC customer takes one serving from a counter, carries it as a spawned object and leaves it
 * on a table while eating. GrabFoodFromCounter records the food id and tip, and InstantiateFood
 * spawns the carried object. PlaceFoodOnTable hands the food to the table and subscribes to the
 * table and chair cells. RemoveFoodFromTable pays the tip and clears that state.
 * NavigateToOpenTable reserves every table reachable through a chair waypoint, then keeps only the
 * table on the path that is found. Eating time is fixed for customers with a LootCustomer
 * component and depends on level for all others.
 */
using UnityEngine;
using Belsavel.CellBoard.NPCs;
using System.Collections.Generic;
using System;
using Belsavel.UI;
using Belsavel.Currency;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.Items;

namespace Belsavel.Game
{
    [System.Serializable]
    public class Customer : NPC
    {
        /// <summary>
        /// The same quantity goes to the tip calculation and to ServeFood, so the tip always
        /// matches what was served.
        /// </summary>
        private const int kFoodAmountGrabbedFromCounter = 1;

        /// <summary>
        /// Animator trigger names, fired when the customer's current chair or table moves or is
        /// destroyed.
        /// </summary>
        private const string kChairMoved = "CurrentChairMoved";
        private const string kTableMoved = "CurrentTableMoved";

        private const string kFloatingTextPrefab = "FloatingText";

        /// <summary>
        /// The tip text floats one unit above the table, or above the customer when there is no
        /// table.
        /// </summary>
        private static Vector3 kTipTextOffset = Vector3.up * 1f;

        /// <summary>
        /// The carried food object. It is destroyed once the table shows the food, or when food is
        /// removed with no table.
        /// </summary>
        private GameObject _food;
        /// <summary>
        /// Zero means no food; HasFood tests for a positive id.
        /// </summary>
        private int _foodItemId = 0;
        /// <summary>
        /// Cash is paid in RemoveFoodFromTable, and only when this is positive.
        /// </summary>
        private int _tipAmount = 0;
        private TableCellBehaviour _table;
        private ChairCellBehaviour _chair;
        /// <summary>
        /// Tables this customer holds reservations on. Once a path is found, the set holds only the
        /// chosen table.
        /// </summary>
        private HashSet<TableCellBehaviour> _reservedTables = new HashSet<TableCellBehaviour>();
        /// <summary>
        /// Compared against the scaled difference between two TimeUtils.Now readings, so it uses
        /// the same units.
        /// </summary>
        private int _eatingTime;

        public long EatingStartTime
        {
            get;
            private set;
        }
        
        public bool HasFood
        {
            get { return _foodItemId > 0; }
        }

        protected override void HandleAwake()
        {
            base.HandleAwake();
            
            // Eating time is read once here, so a later level change does not alter an existing
            // customer.
            if (gameObject.HasComponent<LootCustomer>())
            {
                _eatingTime = AppConstants.Instance.LootCustomerEatingTime;
            }
            else
            {
                _eatingTime = AppConstants.Instance.EatingTimeSchedule.GetCurrentValue(UserInfo.Instance.Level);
            }
        }        

        protected override NavigationHandler LoadNavigationHandler()
        {
            return new CustomerNavigationHandler(this);
        }

        protected override void HandleNPCDestroy()
        {
            // Food is removed first, which unsubscribes from cell events and pays any tip before
            // reservations are released and the NPC is destroyed.
            RemoveFoodFromTable();
            FreeUpReservedTables();
            base.HandleNPCDestroy();
        }
        public void StartEating()
        {
            EatingStartTime = TimeUtils.Now;
        }

        /// <summary>
        /// The whole elapsed span is scaled by the current timeScale. For example, 10 elapsed at
        /// timeScale 2 counts as 20, which exceeds an eating time of 15.
        /// </summary>
        public bool IsDoneEating()
        {
            return ((TimeUtils.Now - EatingStartTime) * Time.timeScale) > _eatingTime;
        }

        /// <summary>
        /// With no food this returns false; otherwise it reports whether the food item is a drink.
        /// </summary>
        public bool ShouldDrink()
        {
            if (_foodItemId == 0)
            {
                return false;
            }

            var itemMessage = AppItemMessage.LoadById(_foodItemId);
            return itemMessage.IsDrink;
        }

        /// <summary>
        /// The table and chair are stored and subscribed even without food, so a later
        /// RemoveFoodFromTable can still unsubscribe from them.
        /// </summary>
        public void PlaceFoodOnTable(TableCellBehaviour table, ChairCellBehaviour chair)
        {
            _table = table;
            _chair = chair;

            StartListeningForTableAndChairEvents();

            if (!HasFood)
            {
                return;
            }

            _table.PlaceFood(_foodItemId);

            // The table now shows the food, so the hand-held object is no longer needed.
            if (_food != null)
            {
                UnityEngine.Object.Destroy(_food);
                _food = null;
            }
        }

        public void RemoveFoodFromTable()
        {
            // Unsubscribing must happen while _table and _chair still point to the objects that
            // were subscribed, before they are cleared below.
            StopListeningForTableAndChairEvents();

            if (!HasFood)
            {
                _table = null;
                _chair = null;
                return;
            }

            // The id is cleared first, so a second call finds no food and pays no tip again.
            _foodItemId = 0;

            Vector3 tipPosition = transform.position;
            if (_table != null)
            {
                _table.RemoveFood();
                tipPosition = _table.transform.position;
            }
            else
            {
                // With no table, the food is still the carried object.
                UnityEngine.Object.Destroy(_food);
                _food = null;
            }
            
            if (_tipAmount > 0)
            {
                CurrencyManager.Instance.AddCurrency(_tipAmount, CurrencyManager.CurrencyType.CASH);
                string displayString = string.Format(AppSharedStrings.CustomerTipStringFormat, _tipAmount);
                WorldSpaceFloatingTextViewController.Present(new WorldSpaceFloatingTextViewController(kFloatingTextPrefab, tipPosition + kTipTextOffset, displayString));
            }

            _table = null;
            _chair = null;
        }
        /// <summary>
        /// This only checks that a chair waypoint exists; it does not check whether any table is
        /// free.
        /// </summary>
        public bool CanFindOpenTable()
        {
            var waypoints = NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.Chair);

            return waypoints.Length > 0;
        }

        /// <summary>
        /// Earlier reservations are released before new ones are made, so repeated calls do not
        /// pile them up. noOpenTableCallback runs when there are no chair waypoints or none of them
        /// has a table.
        /// </summary>
        public void NavigateToOpenTable(Action<NPCWaypoint> pathFoundCallback, Action noPathFoundCallback, Action noOpenTableCallback)
        {
            if (!CanFindOpenTable())
            {
                noOpenTableCallback();
                return;
            }

            FreeUpReservedTables();

            NPCWaypoint[] waypoints = NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.Chair);

            var validWaypoints = new List<NPCWaypoint>();

            foreach (NPCWaypoint waypoint in waypoints)
            {
                ChairNPCWaypoint chairWaypoint = waypoint as ChairNPCWaypoint;
                if (chairWaypoint == null || chairWaypoint.Table == null)
                {
                    continue;
                }

                // HashSet.Add returns false for a table already in the set, so a table shared by
                // several chairs is reserved once, while each chair waypoint is still offered.
                if (_reservedTables.Add(chairWaypoint.Table))
                {
                    chairWaypoint.Table.ReserveForNPC(this);
                }

                validWaypoints.Add(waypoint);
            }

            if (_reservedTables.Count == 0)
            {
                noOpenTableCallback();
                return;
            }

            // When a path is found, every reservation except the chosen chair's table is released.
            Action<NPCWaypoint, Vector3[]> onPathFound = (waypoint, path) =>
            {
                ChairNPCWaypoint chairWaypoint = waypoint as ChairNPCWaypoint;
                if (chairWaypoint != null)
                {
                    FreeUpReservedTables(chairWaypoint.Table);
                }

                pathFoundCallback(waypoint);
            };

            Action onPathNotFound = () =>
            {
                FreeUpReservedTables();
                noPathFoundCallback();
            };

            // On arrival the customer turns to face the way the chair waypoint faces.
            Action<NPCWaypoint> onArrival = (waypoint) =>
            {
                transform.rotation = waypoint.transform.rotation;
            };
            NPCNavigationCallbacks callbacks = new NPCNavigationCallbacks();
            callbacks.SetPathFoundCallback(onPathFound);
            callbacks.SetPathNotFoundCallback(onPathNotFound);
            callbacks.SetArrivedToDestinationCallback(onArrival);

            NavigateToFirstPathableWaypoint(validWaypoints.ToArray(), callbacks);
        }

        /// <summary>
        /// Null entries are skipped. After clearing, the excluded table is added back, so it stays
        /// both reserved and tracked.
        /// </summary>
        private void FreeUpReservedTables(TableCellBehaviour excludeTable = null)
        {
            foreach (TableCellBehaviour table in _reservedTables)
            {
                if (table == null || excludeTable == table)
                {
                    continue;
                }

                table.UnreserveFromNPC(this);
            }
            _reservedTables.Clear();

            if (excludeTable != null)
            {
                _reservedTables.Add(excludeTable);
            }
        }

        /// <summary>
        /// Either object may lack a Cell component; each cell that is found gets its own
        /// subscriptions.
        /// </summary>
        private void StartListeningForTableAndChairEvents()
        {
            Cell chairCell = null;
            Cell tableCell = null;
            if (_chair != null)
            {
                chairCell = _chair.GetComponent<Cell>();
            }
            if (_table != null)
            {
                tableCell = _table.GetComponent<Cell>();
            }

            if (chairCell != null)
            {
                chairCell.CellTransformDidChange += HandleChairTransformChanged;
                chairCell.CellWillBeDestroyed += HandleChairWillBeDestroyed;
            }
            if (tableCell != null)
            {
                tableCell.CellTransformDidChange += HandleTableTransformChanged;
                tableCell.CellWillBeDestroyed += HandleTableWillBeDestroyed;
            }
        }

        private void StopListeningForTableAndChairEvents()
        {
            Cell chairCell = null;
            Cell tableCell = null;
            if (_chair != null)
            {
                chairCell = _chair.GetComponent<Cell>();
            }
            if (_table != null)
            {
                tableCell = _table.GetComponent<Cell>();
            }

            if (chairCell != null)
            {
                chairCell.CellTransformDidChange -= HandleChairTransformChanged;
                chairCell.CellWillBeDestroyed -= HandleChairWillBeDestroyed;
            }
            if (tableCell != null)
            {
                tableCell.CellTransformDidChange -= HandleTableTransformChanged;
                tableCell.CellWillBeDestroyed -= HandleTableWillBeDestroyed;
            }
        }

        /// <summary>
        /// A move whose position EqualsVector3 treats as unchanged at a tolerance of .01, such as a
        /// rotation alone, fires no trigger.
        /// </summary>
        private void HandleTableTransformChanged(Cell cell, TransformData fromTransform, TransformData toTransform)
        {
            if (toTransform.position.EqualsVector3(fromTransform.position, .01f))
            {
                return;
            }

            _animator.SetTrigger(kTableMoved);
        }

        /// <summary>
        /// Unlike the table handler, any change to the chair's transform fires the trigger.
        /// </summary>
        private void HandleChairTransformChanged(Cell cell, TransformData fromTransform, TransformData toTransform)
        {
            _animator.SetTrigger(kChairMoved);
        }

        private void HandleChairWillBeDestroyed(Cell sender)
        {
            _animator.SetTrigger(kChairMoved);
        }

        private void HandleTableWillBeDestroyed(Cell sender)
        {
            _animator.SetTrigger(kTableMoved);
        }

        /// <summary>
        /// A customer who already holds food cannot grab more.
        /// </summary>
        public bool CanGrabFoodFromCounter(CounterCellBehaviour counter)
        {
            if (counter == null)
            {
                return false;
            }

            if (HasFood)
            {
                return false;
            }

            return true;
        }

        public bool GrabFoodFromCounter(CounterCellBehaviour counter)
        {
            if (!CanGrabFoodFromCounter(counter))
            {
                return false;
            }

            // The item id and tip are read before serving (the last serving clears the counter)
            // and kept only when serving succeeds.
            int foodItemId = counter.SecondaryItemId;
            int tipAmount = counter.IncomeFromServingQuantity(kFoodAmountGrabbedFromCounter);

            if (!counter.ServeFood(kFoodAmountGrabbedFromCounter))
            {
                return false;
            }

            _foodItemId = foodItemId;
            _tipAmount = tipAmount;
            return true;
        }

        /// <summary>
        /// Spawning is asynchronous. The ItemInstantiator is added if missing and destroyed once
        /// the item arrives. The food is parented to the TransformHolder's transformRef when there
        /// is one, otherwise to the customer, and is placed at local zero. It is hidden while
        /// navigation is paused, and a null callback is replaced by a no-op.
        /// </summary>
        public void InstantiateFood(Action OnFoodInstantiated = null)
        {
            ItemInstantiator instantiator = gameObject.GetOrAddComponent<ItemInstantiator>();
            instantiator.InstantiateItem(_foodItemId, (newObject) =>
            {
                _food = newObject;

                TransformHolder foodTransformParent = GetComponent<TransformHolder>();

                _food.transform.parent = transform;

                if (foodTransformParent != null
                    && foodTransformParent.transformRef != null)
                {
                    _food.transform.parent = foodTransformParent.transformRef;
                }

                _food.transform.localPosition = Vector3.zero;
                _food.gameObject.AddComponent<DisableRendererOnNavigationPaused>();
                Destroy(instantiator);
                instantiator = null;

                OnFoodInstantiated = OnFoodInstantiated ?? (() => { });
                OnFoodInstantiated();
            });
        }

        private class CustomerNavigationHandler : NavigationHandler
        {
            public CustomerNavigationHandler(NPC npc) : base(npc) {}

            /// <summary>
            /// When the target is a chair whose table is gone or is reserved by another NPC,
            /// movement is reset and resumed before PathNotFound is reported. For a customer, that
            /// releases all reservations through NavigateToOpenTable. Any other target uses the
            /// base restart.
            /// </summary>
            public override void RestartNavigation()
            {
                ChairNPCWaypoint chairWaypoint = _targetWaypoint as ChairNPCWaypoint;
                if (chairWaypoint == null)
                {
                    base.RestartNavigation();
                    return;
                }

                if (chairWaypoint.Table == null)
                {
                    _movementHandler.Reset();
                    _movementHandler.ResumeMovement();
                    _navigationCallbacks.PathNotFound();
                    return;
                }

                NPC reservedNPC = chairWaypoint.Table.NPCHoldingReservation;
                if (reservedNPC != null && reservedNPC != _npc)
                {
                    _movementHandler.Reset();
                    _movementHandler.ResumeMovement();
                    _navigationCallbacks.PathNotFound();
                    return;
                }
                
                base.RestartNavigation();
            }
        }
    }
}
