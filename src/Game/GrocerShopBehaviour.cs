/*
 * Runs a grocer shop cell. It wraps a GrocerRepairModel for the cell's repair, cost and
 * requirement values, and drives an Animator state machine whose triggers and bools track
 * construction and stock state. Start hooks the item-load, repair and grocer-closed events and
 * sets the initial trigger; OnDestroy unhooks the same handlers. State machine behaviours report
 * entered states, which are deduplicated into StateChanged. Once the cell item loads, its box
 * collider becomes the cell's bounding volume, and child components receive GrocerShopInitialized
 * at the end of that frame.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Game.ChangeEvents;
using Belsavel.CellBoard;
using Belsavel.Events;
using Belsavel.Grocer;
using Belsavel.Items;

namespace Belsavel.Game
{
	/// Used for grocer shop editable starter items.
	[RequireComponent(typeof(Cell))]
	public class GrocerShopBehaviour : MonoBehaviour, IAppNotificationDataSource
	{
		private const float kGrocerColliderHeight = 12f;

		/// <summary>
		/// These are Animator parameter names, so they have to match the parameters of the
		/// GrocerStateMachine controller loaded from Resources.
		/// </summary>
		private const string kIsLocked = "IsLocked";
		private const string kIsUnderConstructionState = "IsUnderConstruction";
		private const string kIsBeingBuilt = "IsBeingBuilt";
		private const string kIsFullyBuilt = "IsFullyBuilt";
		private const string kIsReadyForTapping = "IsReadyForTapping";
		private const string kIsFullyStocked = "IsFullyStocked";

		private AppCell _cell;
		private Animator _animator;
		private GrocerRepairModel _repairModel;

		/// <summary>
		/// Starting with an empty handler lets HandleStateEntered invoke the event without a null
		/// check.
		/// </summary>
		public event Action<Type> StateChanged = a => {};
		/// <summary>
		/// This stays null until a state machine behaviour first reports an entered state.
		/// </summary>
		public Type CurrentStateType { get; private set; }

		public GrocerElementInventoryModel GrocerModel
		{
			// The model is looked up from GrocerInventoryManager on each access and is never
			// cached.
			get { return GrocerInventoryManager.Instance.GetGrocerElementModel(ItemId); }
		}

		public long TimeLeft { get { return _repairModel.TimeLeft; } }
		public long Maturity { get { return _repairModel.BuildMaturity; } }
		public bool NeedsParts { get { return _repairModel.NeedsParts; } }
		public int BuyAllCost { get { return _repairModel.BuyAllCost; } }
		public ConstructablePartList PartsForRepair { get { return _repairModel.PartsForRepair; } }
		public float RepairProgress { get { return _repairModel.TimeProgress; } }
		public int ProratedFertilizeCost { get { return _repairModel.ProratedFertilizeCost; } }
		public ulong CellId { get { return _cell.CellId; } }
		public Transform GrocerPivot { get { return _cell.pivot; } }
		public int ItemId { get { return _cell.item.ItemId; } }
		public string ItemName { get { return _repairModel.ItemName; } }
		public string GuideThumbnail { get { return _repairModel.GuideThumbnail; } }
		public string GuideName { get { return _repairModel.GuideName; } }
		public string GuideJobName { get { return _repairModel.GuideJobName; } }
		public string LockedMessageHeader { get { return _repairModel.LockedMessageHeader; } }
		public string LockedMessage { get { return _repairModel.LockedMessage; } }
		public int MinLevel { get { return _repairModel.MinLevel; } }
		public int MinExpansion { get { return _repairModel.MinExpansion; } }
		public int UserExpansionCount { get { return _repairModel.UserExpansionCount; } }
		public bool IsLevelRequirementMet { get { return _repairModel.IsLevelRequirementMet; } }
		public bool IsExpansionRequirementMet { get { return _repairModel.IsExpansionRequirementMet; } }
		public bool IsUnlocked { get { return _repairModel.IsUnlocked; } }

		public GrocerInventoryModel GetReorderedSharedGrocerModel()
		{
			return GrocerInventoryManager.Instance.ReorderSharedGrocerModel(CellId, ItemId);
		}

		private string AnimatorControllerName
		{
			get 
			{
				return "GrocerStateMachine";
			}
		}
         
		public bool BuyAllParts()
		{
			return _repairModel.BuyAllParts();
		}

		public int BuyAllPartsCurrencyMissing { get { return _repairModel.BuyAllPartsCurrencyMissing; } }

		public bool RepairItem()
		{
			return _repairModel.RepairItem();
		}

		public bool FertilizeRepair()
		{
			return _repairModel.FertilizeRepair();
		}

		/// <summary>
		/// While the cell is being built, the list holds one construction-completed notification
		/// built from TimeLeft (cast to int) and the item name. Otherwise it holds the grocer
		/// model's restocking notifications.
		/// </summary>
		public List<AppScheduleLocalNotification> GetScheduledNotification()
		{
			var list = new List<AppScheduleLocalNotification>();
			if (_cell.IsBeingBuilt())
			{
				list.Add(new AppScheduleLocalNotification(0, (int)ProtobufInitializedData.NotificationCategory.NOTIFICATION_CONSTRUCTION_COMPLETED, (int)TimeLeft, 0, "LN:GROCER:CONSTRUCTED", new object[] { ItemName }));
			}
			else
			{
				list.AddRequiredRange(GrocerModel.GetRestockingNotifications());
			}
			return list;
		}

		public void TapToFinishBuilding()
		{
			// Queues the tap change event and broadcasts UpdateHaveItemEvent for the item before
			// switching the animator to fully built.
			var changeEvent = new TapOnConstructedCellChangeEventMessage(_cell.CellId, _cell.ItemId);
			ChangeEventController.Instance.AddChangeEvent(changeEvent);
			EventManager.BroadcastEvent(new UpdateHaveItemEvent(_cell.ItemId));

			_animator.SetTrigger(kIsFullyBuilt);
		}

		private void Start()
		{
			// _cell, _repairModel and _animator are assigned only here, so the public members that
			// read them need Start to have run.
			_cell = gameObject.GetRequiredComponent<AppCell>();
			_cell.SetItemColliderHeight(kGrocerColliderHeight);
			_cell.item.CellItemLoaded += HandleCellItemLoaded;

			// The model is created from the cell's id and item id, so _cell must be fetched first.
			_repairModel = new GrocerRepairModel(_cell.CellId, _cell.item.ItemId);
			_repairModel.OnRepairDelegate += OnRepairDelegate;
			GrocerViewController.OnGrocerClosed += OnGrocerClose;

			// SetupStateMachine reads _repairModel and _cell, so it has to come last.
			SetupStateMachine();
		}

		private void HandleCellItemLoaded()
		{
			// The GrocerShopInitialized broadcast is deferred to the end of the frame rather than
			// sent inside the load callback.
			StartCoroutine(NotifyGrocerShopInitializedAsync());
			
			SetColliderValues();
		}

		void SetColliderValues()
		{
			var collider = _cell.item.LoadedItem.gameObject.GetComponent<BoxCollider>();

			if (collider != null)
			{
				_cell.SetItemBoundingVolume(collider);
				// The collider's bounds are handed to the cell and then the collider is turned
				// off. A loaded item without a BoxCollider leaves the cell's bounding volume
				// unchanged.
				collider.enabled = false;
			}
		}

		private IEnumerator NotifyGrocerShopInitializedAsync()
		{
			yield return new WaitForEndOfFrame();

			gameObject.BroadcastMessage("GrocerShopInitialized", this, SendMessageOptions.DontRequireReceiver);
		}

		private void OnDestroy()
		{
			// A null model means Start never ran or OnDestroy already ran, so there are no
			// subscriptions to undo.
			if (_repairModel == null)
			{
				return;
			}

			if (_cell != null && _cell.item != null)
			{
				_cell.item.CellItemLoaded -= HandleCellItemLoaded;
			}

			_repairModel.OnRepairDelegate -= OnRepairDelegate;
			_repairModel = null;
			GrocerViewController.OnGrocerClosed -= OnGrocerClose;

			CleanupStateMachine();
		}

		private void OnRepairDelegate()
		{
			_animator.SetTrigger(kIsBeingBuilt);
		}

		private void OnGrocerClose()
		{
			// Only a fully built shop refreshes the stocked flag when the grocer view closes.
			if (_cell.IsFullyBuilt())
			{
				UpdateGrocerFullyStocked();
			}
		}

		public void OnIsFullyBuilt() {}

		private void SetupStateMachine()
		{
			_animator = gameObject.GetOrAddComponent<Animator>();
			// Instantiate gives each shop its own copy of the controller loaded from Resources.
			_animator.runtimeAnimatorController = Instantiate(Resources.Load<RuntimeAnimatorController>(AnimatorControllerName));
			
			// Each behaviour is given this shop and reports its entered states through
			// HandleStateEntered.
			var stateMachineBehaviours = _animator.GetBehaviours<Grocer.GrocerStateMachineBehaviour>();
			foreach (var behaviour in stateMachineBehaviours) 
			{
				behaviour.Grocer = this;
				behaviour.StateEntered += HandleStateEntered;
			}

			// Only the first matching trigger is set, in this order: locked, under construction,
			// being built, ready for tapping, then fully built. For example, an unlocked cell that
			// is neither under construction nor being built, with TimeLeft = -5 and NeedsTap true,
			// gets IsReadyForTapping.
			if (!_repairModel.IsUnlocked)
			{
				_animator.SetTrigger(kIsLocked);
			}
			else if (_cell.IsUnderConstruction())
			{
				_animator.SetTrigger(kIsUnderConstructionState);
			}
			else if (_cell.IsBeingBuilt())
			{
				_animator.SetTrigger(kIsBeingBuilt);
			}
			else if (TimeLeft < 0 && _cell.NeedsTap)
			{
				_animator.SetTrigger(kIsReadyForTapping);
			}
			else 
			{
				_animator.SetTrigger(kIsFullyBuilt);
			}
		}

		private void CleanupStateMachine()
		{
			var stateMachineBehaviours = _animator.GetBehaviours<Grocer.GrocerStateMachineBehaviour>();
			foreach (var behaviour in stateMachineBehaviours) 
			{
				behaviour.StateEntered -= HandleStateEntered;
			}

			// The Animator is removed along with the unsubscription, so the shop stops driving any
			// state after destruction.
			gameObject.RemoveComponent<Animator>();
		}

		private void HandleStateEntered(Type stateType)
		{
			// Reporting the same state twice raises StateChanged only once.
			if (stateType != CurrentStateType)
			{
				CurrentStateType = stateType;
				StateChanged(stateType);
			}
		}

		public void UpdateGrocerFullyStocked()
		{
			_animator.SetBool(kIsFullyStocked, IsGrocerFullyStocked());
		}

		private bool IsGrocerFullyStocked()
		{
			// The shop counts as fully stocked when its restock-complete time is at or before
			// TimeUtils.Now; an equal time counts as stocked.
			return GrocerModel.GetTimeAtFullyRestocked() <= TimeUtils.Now;
		}
	}
}
