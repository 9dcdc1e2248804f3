/*
 * Drives a cooking appliance on a board cell. It listens to the cooking view's static events,
 * keeping only those for its own cell, and turns them into crafts, learned recipes, camera and NPC
 * resumption. It configures the cell's animator from the loaded item's state machine config. It
 * handles harvest failures with dialogs and reports a completion notification while a craft runs.
 * Animator state enters and exits on Idle, Crafting and ReadyToHarvest refresh an NPC waypoint
 * placed in front of the appliance.
 */
using System;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Crafting;
using Belsavel.Currency;
using Belsavel.Game.ChangeEvents;
using Belsavel.Game.Crafting;
using Belsavel.Items;
using Belsavel.UI;
using Belsavel.Tutorials;
using Belsavel.Actions;
using UnityEngine;

namespace Belsavel.Game
{
    [RequireComponent(typeof(Cell))]
    public class CookingCellBehaviour : CraftCellBehaviour, IAppNotificationDataSource
    {
        /// <summary>
        /// Stays -1 until StartCraft first succeeds.
        /// </summary>
        protected int _mostRecentCraftId = -1;
        /// <summary>
        /// Non-null while the storage-full dialog is open, so repeated failed harvests do not stack
        /// dialogs; OnStorageFullViewDismiss clears it.
        /// </summary>
        private StorageFullViewController _storageFullViewController = null;

        #region Animator values
        [DisableInspectorOnPlay]
        public CellBoard.NPCs.NPCWaypoint cookingWaypoint;
        #endregion

        private int _genericCounterItemId;

        /// <summary>
        /// Kept so HandleOnDestroy can remove the callbacks registered in SetupStateMachine.
        /// </summary>
        AnimatorStateMachineAdapter _adapter = null;

        protected override string AnimatorControllerName
        {
            get { return "CookingStateMachine"; }
        }

        protected override void HandleOnAwake()
        {
            base.HandleOnAwake();

            // The view's events are static and shared by every cooking cell, so HandleOnDestroy
            // must remove these handlers, and each handler filters by cell id.
            CookingViewController.CraftStarted += HandleCraftStarted;
            CookingViewController.CraftLearned += HandleCraftLearned;
            CookingViewController.ViewWasDismissed += HandleCookingViewDismissed;

            // If the item model is already loaded it is configured now; otherwise configuration
            // waits for the load event.
            if(Cell.item.LoadedItem != null)
            {
                HandleCellItemFullyLoaded(Cell.item.LoadedItem);
            }
            else
            {
                Cell.item.CellItemFullyLoaded += HandleCellItemFullyLoaded;
            }

            SetupWaypoint();

            _genericCounterItemId = Singleton<AppConstants>.Instance.GenericCounterItemId;
        }

        protected override void HandleOnDestroy()
        {
            if (_adapter != null)
            {
                _adapter.RemoveAllAnimatorStateEventCallbacks();
            }

            CookingViewController.CraftStarted -= HandleCraftStarted;
            CookingViewController.CraftLearned -= HandleCraftLearned;
            CookingViewController.ViewWasDismissed -= HandleCookingViewDismissed;

            // Removing a handler that was never added is harmless, so this runs whichever branch
            // HandleOnAwake took.
            if(Cell.item != null)
            {
                Cell.item.CellItemFullyLoaded -= HandleCellItemFullyLoaded;
            }

            base.HandleOnDestroy();
        }

        protected override void SetupStateMachine()
        {
            // Force the creation of the behaviours
            base.SetupStateMachine();

            // Setup AnimatorStateMachine call backs on the behaviours
            _adapter = gameObject.GetOrAddComponent<AnimatorStateMachineAdapter>();
            // Entering and leaving each of the three states both refresh the waypoint.
            _adapter.AddAnimatorStateCallback("Idle", AnimatorStateEventBitmask.StateEnter, HandleStateUpdated);
            _adapter.AddAnimatorStateCallback("Crafting", AnimatorStateEventBitmask.StateEnter, HandleStateUpdated);
            _adapter.AddAnimatorStateCallback("ReadyToHarvest", AnimatorStateEventBitmask.StateEnter, HandleStateUpdated);
            _adapter.AddAnimatorStateCallback("Idle", AnimatorStateEventBitmask.StateExit, HandleStateUpdated);
            _adapter.AddAnimatorStateCallback("Crafting", AnimatorStateEventBitmask.StateExit, HandleStateUpdated);
            _adapter.AddAnimatorStateCallback("ReadyToHarvest", AnimatorStateEventBitmask.StateExit, HandleStateUpdated);
        }

        private void HandleCellItemFullyLoaded(GameObject newObject)
        {
            // Without a config on the loaded object, each behaviour is configured from its own
            // state data. Without an Animator, the method stops before the collider is copied.
            CookingStateMachineConfig config = newObject.GetComponent<CookingStateMachineConfig>();
            if (config == null)
            {
                SetupDefaultCookingStateMachineData();
                return;
            }

            Animator animator = GetComponent<Cell>().GetComponent<Animator>();
            if (animator == null)
            {
                return;
            }

            config.Apply(animator);
            SetColliderValues();
        }

        private void SetColliderValues()
        {
            // Copies the item's box collider into the cell's bounding volume, then disables it on
            // the item so only the cell's volume is used.
            BoxCollider collider = Cell.item.LoadedItem.gameObject.GetComponent<BoxCollider>();
            if (collider != null)
            {
                Cell.SetItemBoundingVolume(collider);
                collider.enabled = false;
            }
        }

        private void SetupDefaultCookingStateMachineData()
        {
            CookingStateMachineBehaviour[] behaviours = _animator.GetBehaviours<CookingStateMachineBehaviour>();
            foreach (CookingStateMachineBehaviour behaviour in behaviours)
            {
                behaviour.Configure(behaviour.StateData);
            }
        }

        private void HandleCraftStarted(ulong cellId, int craftId)
        {
            if (cellId != Cell.CellId)
            {
                return;
            }
            // During a tutorial these events are ignored here.
            if (Singleton<TutorialManager>.Instance.IsUserInTutorial())
            {
                return;
            }

            StartCraft(craftId);
        }

        private void HandleCraftLearned(ulong cellId, int craftId, System.Action learnSuccessCallback)
        {
            if (cellId != Cell.CellId)
            {
                return;
            }
            if (Singleton<TutorialManager>.Instance.IsUserInTutorial())
            {
                return;
            }

            LearnCraft(craftId, learnSuccessCallback);
        }

        private void HandleCookingViewDismissed(ulong cellId)
        {
            if (cellId != Cell.CellId)
            {
                return;
            }
            // Undoes the view's focus: removes the pulse, restores the camera, resumes NPCs
            // outside tutorials and re-enables call-to-action buttons.
            base.gameObject.RemoveComponent<CellBoard.CellPulseEffect>();

            ZoomAction();

            if (!Singleton<TutorialManager>.Instance.IsUserInTutorial())
            {
                CellBoard.NPCs.NPCEventManager.ResumeNavigation();
            }
            // Re-enable the CTAButtons
            CellBoard.CTABehaviour.EnableCTAs();
        }

        private void ZoomAction()
        {
            if (Singleton<TutorialManager>.Instance.IsUserInTutorial())
            {
                return;
            }
            // Built from the camera's current position and undone immediately; skipped during
            // tutorials.
            GameActionZoomToPosition zoomAction = new GameActionZoomToPosition(Camera.main.transform.position);
            zoomAction.Undo();
        }

        private void SetupWaypoint()
        {
            // Places the waypoint one unit forward in local space and turns it 180 degrees about
            // the vertical axis.
            const float kBuildingSideSize = 1f;

            cookingWaypoint = ApplianceNPCWaypoint.MakeWaypoint("Appliance Waypoint", this);
            cookingWaypoint.transform.localPosition = Vector3.forward * kBuildingSideSize;
            cookingWaypoint.transform.localRotation = Quaternion.Euler(Vector3.up * 180f);
        }

        private void HandleStateUpdated()
        {
            // Animator callbacks can arrive while the waypoint is missing, so this guards against
            // null.
            if (cookingWaypoint == null)
            {
                return;
            }

            cookingWaypoint.UpdateState();
        }

        protected override ICraftModel LoadCraftModel(ulong cellId)
        {
            return new CookingCraftModel(cellId);
        }

        protected override IHarvestCraftModel LoadHarvestCraftModel(ulong cellId)
        {
            return new HarvestCookingCraftModel(cellId);
        }

        // IAppNotificationDataSource
        public List<AppScheduleLocalNotification> GetScheduledNotification()
        {
            List<AppScheduleLocalNotification> notifications = new List<AppScheduleLocalNotification>();
            // Returns an empty list when no craft is running. Otherwise it returns one cooking
            // notification carrying the remaining craft time, the craft id and the craft name for
            // the localized text.
            if (!IsCrafting())
            {
                return notifications;
            }

            int craftId = CellMessage.BaseCell.craftId;
            notifications.Add(new AppScheduleLocalNotification((int)NotificationIDs.NT_COOKING,
                (int)ProtobufInitializedData.NotificationCategory.NOTIFICATION_COOKING_COMPLETED, CookingCraftModel.CraftTimeRemaining, craftId,
                "LN:COOKING:ITEM", CookingCraftModel.GetCraftName(craftId)));
            return notifications;
        }

        protected CookingCraftModel CookingCraftModel
        {
            // Relies on CraftModel being the CookingCraftModel created by LoadCraftModel; any
            // other model would make this cast throw.
            get { return (CookingCraftModel)CraftModel; }
        }

        public Vector3 FocalPoint
        {
            get
            {
                // Prefers the transform referenced by a TransformHolder in the children and falls
                // back to the cell's pivot.
                var pivot = gameObject.GetComponentInChildren<TransformHolder>();
                if (pivot != null)
                {
                    return pivot.transformRef.position;
                }
                else
                {
                    return Cell.pivot.position;
                }
            }
        }

        public int MostRecentCraftId
        {
            get
            {
                return _mostRecentCraftId;
            }
            private set
            {
                _mostRecentCraftId = value;
            }
        }

        public int FertilizeSocialCost
        {
            get { return CookingCraftModel.FertilizeSocialCost; }
        }

        public ApplianceItemMessage CookingApplianceItemMessage
        {
            get
            {
                AppItemMessage itemMessage = Singleton<AppItemList>.Instance.LoadById(CellMessage.BaseCell.itemId);
                if (itemMessage != null)
                {
                    return itemMessage.ApplianceItem;
                }
                return null;
            }
        }

        public override bool StartCraft(int craftId)
        {
            // Side effects happen only after the base craft succeeds: a change event is queued,
            // the animator gets the cell's secondary item and the craft id is recorded.
            if (!base.StartCraft(craftId))
            {
                return false;
            }

            ChangeEventController.Instance.AddChangeEvent(new StartCookingCraftChangeEventMessage(craftId, Cell.CellId));
            _animator.SetInteger("SecondaryItemId", CellMessage.BaseCell.secondaryItemId);
            MostRecentCraftId = craftId;
            return true;
        }

        public override bool Fertilize()
        {
            // Checks favor points before the base fertilize runs, so an unaffordable request
            // changes nothing.
            if (!CurrencyManager.Instance.CheckIfUserCanAfford(FertilizeCost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }

            return base.Fertilize();
        }

        public int FertilizeCurrencyMissing
        {
            get
            {
                return CurrencyManager.Instance.CurrencyMissing(FertilizeCost, CurrencyManager.CurrencyType.FAVORPOINTS);
            }
        }

        public bool FertilizeSocial()
        {
            // Returns true only when the model accepts the social fertilize. Otherwise one of
            // three dialogs opens, depending on Facebook support and connection, and the result is
            // false.
            if (CookingCraftModel.FertilizeSocial())
            {
                _animator.SetBool("CraftMaturityReached", true);
                return true;
            }

            if (!AppConstants.Instance.IsFacebookSupported)
            {
                SocialComingSoonViewController.Present(new SocialComingSoonViewController(), ViewPresentation.Immediate);
                return false;
            }

            if (!Belsavel.Social.FacebookHelper.Instance.IsConnected)
            {
                FBLoginViewController.Present(new FBLoginViewController(), ViewPresentation.Immediate);
                return false;
            }
            Belsavel.Social.SocialViewController.Present(new Belsavel.Social.SocialViewController(), ViewPresentation.Immediate);

            return false;
        }

        public ApplianceType GetApplianceType()
        {
            return CookingCraftModel.ApplianceType;
        }

        public void LearnCraft(int craftId, Action successAction)
        {
            AppCraftMessage message = Singleton<DiscoveryManager>.Instance.DiscoveryCraftForRecipe(craftId);
            // A recipe with no discovery craft returns silently without calling successAction.
            if (message == null)
            {
                return;
            }

            // Calls successAction only if the craft actually starts; the same action serves as the
            // retry after the user gets more coins.
            Action learnCraftAction = () =>
            {
                if (StartCraft(message.BaseCraft.craftId))
                {
                    successAction();
                }
            };

            int price = message.BaseCraft.cost;
            if (!CurrencyManager.Instance.CheckIfUserCanAfford(price, CurrencyManager.CurrencyType.CASH))
            {
                // Shows the not-enough-coins dialog with the shortfall reported by CurrencyMissing
                // and the retry action, and does not start the craft now.
                int stillNeeded = CurrencyManager.Instance.CurrencyMissing(price, CurrencyManager.CurrencyType.CASH);
                NotEnoughCoinsViewController.Present(new NotEnoughCoinsViewController(stillNeeded, learnCraftAction), ViewPresentation.Immediate);
                return;
            }
            learnCraftAction();
        }

        public override bool HarvestCraft()
        {
            if (!base.HarvestCraft())
            {
                // The model's error code chooses the dialog; other codes only return false.
                int errCode = HarvestModel.ErrorCode();
                if (errCode == HarvestCookingCraftModel.CANNOT_HARVEST_CRAFT_NO_COUNTER)
                {
                    MessageViewController messageViewController = new MessageViewController(
                                    AppSharedStrings.FailMessageTitle,
                                    AppSharedStrings.FailMessageBodyNotEnoughCounters,
                                    "MessageDialog");

                    // After the counter dialog is dismissed, the market highlights the generic
                    // counter item.
                    messageViewController.SetPostDismissCallback(OnOutOfCounterSpace);
                    MessageViewController.Present(messageViewController, ViewPresentation.Immediate);
                }
                else if (errCode == HarvestCookingCraftModel.CANNOT_HARVEST_CRAFT_INGREDIENT_NO_STORAGE)
                {
                    if (_storageFullViewController == null)
                    {
                        _storageFullViewController = new StorageFullViewController(OnStorageFullViewDismiss);
                        StorageFullViewController.Present(_storageFullViewController, ViewPresentation.Immediate);
                    }
                }
                return false;
            }

            // On success the animator is reset to its idle values: maturity off, CraftId 0 and the
            // cell's current secondary item.
            _animator.SetBool("CraftMaturityReached", false);
            _animator.SetInteger("CraftId", 0);
            _animator.SetInteger("SecondaryItemId", CellMessage.BaseCell.secondaryItemId);

            return true;
        }

        void OnOutOfCounterSpace()
        {
            GameActionHighlightItemInMarket showCounterAction = new GameActionHighlightItemInMarket(_genericCounterItemId);
            showCounterAction.Execute();
        }

        void OnStorageFullViewDismiss()
        {
            _storageFullViewController = null;
        }
    }
}
