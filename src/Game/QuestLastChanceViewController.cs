/*
 * Drives the last-chance dialog for an expired quest, where the player can pay favor points to
 * complete it anyway. The constructor captures the expiration message, reward ids and cost, while
 * reward name, image and info text are resolved only when ShowView runs. A successful purchase
 * opens a confirmation whose close runs the success callback. Declining opens a confirmation whose
 * close completes the quest without its reward and runs the cancel callback.
 * QuestIntroPresentViewAction, the queue entry the intro dialog uses, orders and matches entries
 * by quest.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Quests;
using Belsavel.JalneLio;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class QuestLastChanceViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        /// <summary>
        /// Written into the IAP tracking data when the player cannot afford the purchase.
        /// </summary>
        private const String kTrackingViewDetail = "QuestLastChance";

        private ReusableDialog _reusableDialog;
        /// <summary>
        /// Both callbacks start as empty lambdas, so the Invoke calls in the close paths work even
        /// if no setter was called.
        /// </summary>
        private Action _onSuccessfulLastChance = () => {};
        private Action _onCancelLastChance = () => {};

        private QuestLastChanceView _questLastChanceView;

        private int _questId;
        private int _questLastChanceCost;
        private int _rewardItemId;
        private int _rewardUnlockCraftId;
        private ExpirationViewMessage _questExpirationViewMessage;
        private string _rewardName;
        private string _rewardImage;
        private string _rewardInfo;
        /// <summary>
        /// Set only after CompleteExpiredQuest succeeds, so CloseDialog runs the no-reward
        /// completion only when nothing was bought.
        /// </summary>
        private bool _buyReward = false;

        public QuestLastChanceViewController (IQuest questItem)
        {
            _questExpirationViewMessage = questItem.GetData ().expirationView;
            _questId = questItem.Id;
            _rewardItemId = questItem.GetData ().rewardItemId;
            _rewardUnlockCraftId = questItem.GetData ().rewardUnlockCraftId;
            _questLastChanceCost = questItem.GetData ().expirationRewardFavorCost;
        }

        public void SetOnSuccessfulPurchaseLastChance(Action onSuccess)
        {
            _onSuccessfulLastChance = onSuccess;
        }

        public void SetOnCancelPurchaseLastChance(Action onCancel)
        {
            _onCancelLastChance = onCancel;
        }

        public static void Present(QuestLastChanceViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push (controller.ShowView, type, 0f);
        }

        private void ShowView()
        {
            Belsavel.UI.Snapshotter.MainCanvasSnapshotter.PauseAndDisplay();

            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableDialog>("QuestLastChanceDialog", view => {
                // The Currency HUD state pushed here is removed in OnViewDismiss.
                HUDStack.Instance.Push(HUDStack.State.Currency);

                // Must run before Configure, which reads the reward name and image this fills in.
                SetupRewardData();
                _questLastChanceView = view.GetComponent<QuestLastChanceView>();
                this._questLastChanceView.Configure(new QuestLastChanceViewConfig {
                    controller = this,
                    lastChanceGuideImage = _questExpirationViewMessage.image,
                    lastChanceDescription = _questExpirationViewMessage.text,
                    rewardItemName = _rewardName,
                    rewardItemImage = _rewardImage,
                    lastChanceCost = _questLastChanceCost,
                    });

                _reusableDialog = view;
                _reusableDialog.GetOrAddComponent<AndroidBackNoOpBehavior>();
                _reusableDialog.GetOrAddComponent<SnapshotRemovalBehavior>();

                _reusableDialog.SubscribeToViewEvents(this);
                _reusableDialog.Show();
            });
        }

        private void SetupRewardData()
        {
            // An item reward takes precedence over an unlock-craft reward. Example: item id 0 and
            // craft id 12 take the craft branch; if both are 0 or below, name, image and info stay
            // null.
            if (_rewardItemId > 0)
            {
                AppItemMessage item = Singleton<AppItemList>.Instance.LoadById(_rewardItemId);
                _rewardName = item.BaseItem.name;
                _rewardImage = item.CellBoardItem.thumbnail;
                _rewardInfo = GetRewardInfoForItem(item);
            }
            else if (_rewardUnlockCraftId > 0)
            {
                AppCraftMessage item = Singleton<DiscoveryManager>.Instance.CraftLearnedByDiscovery(_rewardUnlockCraftId);
                _rewardName = item.BaseCraft.name;
                _rewardImage = item.ProductItemMessage.CellBoardItem.thumbnail;
                _rewardInfo = GetRewardInfoForUnlockCraft(item);
            }
        }

        private String GetRewardInfoForItem(AppItemMessage itemMessage)
        {
            // Store items get the shop text; ingredients and all other items get the same
            // other-item text.
            if (itemMessage.IsStoreItem)
            {
                return AppSharedStrings.QuestLastChanceRewardShopItem;
            }
            else if (itemMessage.IsIngredient)
            {
                return AppSharedStrings.QuestLastChanceRewardOtherItem;
            }
            else
            {
                return AppSharedStrings.QuestLastChanceRewardOtherItem;
            }
        }

        private String GetRewardInfoForUnlockCraft(AppCraftMessage craftMessage)
        {
            int craftItemId = craftMessage.ProductItemId;
            AppItemMessage[] craftSourceItems = AppCraftMessageUtil.GetCraftSourceApplianceItems(craftItemId);
            // No source appliances yields null info text, which is passed as is to the
            // confirmation dialog.
            if (craftSourceItems == null)
            {
                return null;
            }

            AppItemMessage craftSourceItem = AppCraftMessageUtil.GetFirstNonFavorItem(craftSourceItems);
            // The recipe text names the first non-favor item among the craft's source appliances.
            return String.Format(AppSharedStrings.QuestLastChanceRewardRecipe, craftSourceItem.BaseItem.name);
        }

        public void OnViewDismiss(GameObject view)
        {
            HUDStack.Instance.Remove(HUDStack.State.Currency);
            ViewPresentationManager.Instance.Remove(ShowView);

            _reusableDialog.RemoveComponent<AndroidBackNoOpBehavior>();
            _reusableDialog.RemoveComponent<SnapshotRemovalBehavior>();

            _reusableDialog.UnsubscribeToViewEvents(this);
            _reusableDialog = null;
        }

        public void ConfirmClose()
        {
            // Closing without buying still asks for confirmation; this dialog hides and the cancel
            // callback runs only when that confirmation closes.
            var controller = new QuestLastChanceConfirmViewController(_rewardName, _rewardImage, _rewardInfo, false);
            controller.SetOnConfirmClose (CloseDialogFromPurchaseCancel);
            QuestLastChanceConfirmViewController.Present(controller, ViewPresentation.Immediate);
        }

        public void BuyLastChance()
        {
            // Affordability is checked first; if CompleteExpiredQuest then returns false, nothing
            // is shown and this dialog stays as it is.
            if (Singleton<QuestUIManager>.Instance.CanAffordCompleteExpiredQuest(_questId))
            {
                if (Singleton<QuestUIManager>.Instance.CompleteExpiredQuest(_questId))
                {
                    _buyReward = true;
                    var controller = new QuestLastChanceConfirmViewController(_rewardName, _rewardImage, _rewardInfo, true);
                    controller.SetOnConfirmClose (CloseDialogFromPurchaseConfirm);
                    QuestLastChanceConfirmViewController.Present(controller, ViewPresentation.Immediate);
                }
            }
            else
            {
                // The favor-point shortfall is passed to the not-enough-gems dialog along with the
                // tracking data.
                int missingFavorsForCompleteQuest = Singleton<QuestUIManager>.Instance.GetFinalChainExpirationCostMissing(_questId);
                JalneLioIAPTrackData trackData = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<JalneLioIAPTrackData>("com.belsavel.prod.iapv2");
                // Tracking data may be missing; the dialog is presented either way.
                if (trackData != null)
                {
                    trackData.ViewDetail = kTrackingViewDetail;
                    trackData.TargetItemId = _questId;
                }

                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(missingFavorsForCompleteQuest, trackData), ViewPresentation.Immediate);
            }
        }

        private void CloseDialog()
        {
            if (!_buyReward)
            {
                SeenQuestLastChance();
            }

            if (_reusableDialog != null)
            {
                _reusableDialog.Hide();
            }
        }

        private void CloseDialogFromPurchaseConfirm()
        {
            CloseDialog();
            _onSuccessfulLastChance.Invoke();
        }

        private void CloseDialogFromPurchaseCancel()
        {
            CloseDialog();
            _onCancelLastChance.Invoke();
        }

        private void SeenQuestLastChance()
        {
            // With buyReward false the expired quest is completed without buying its reward,
            // through the same QuestUIManager path BuyLastChance uses.
            Singleton<QuestUIManager>.Instance.CompleteExpiredQuest(_questId, false);
        }
    }

    public class QuestIntroPresentViewAction : PresentViewAction
    {
        private Belsavel.Quests.IQuest _quest;

        public QuestIntroPresentViewAction(Action action, float delay, Belsavel.Quests.IQuest quest) : base (action, delay)
        {
            _quest = quest;
        }

        /// <summary>
        /// Two intro actions are ordered by QuestInterfaceComparer on their quests; against any
        /// other action type the base ordering applies.
        /// </summary>
        public override int CompareTo(PresentViewAction obj)
        {
            QuestIntroPresentViewAction otherAction = obj as QuestIntroPresentViewAction;
            if (otherAction != null)
            {
                return Belsavel.Quests.QuestInterfaceComparer.QuestInterfaceCompare(_quest, otherAction._quest);
            }

            return base.CompareTo(obj);
        }

        public override bool Equals(PresentViewAction other)
        {
            QuestIntroPresentViewAction otherAction = other as QuestIntroPresentViewAction;
            if (otherAction == null)
            {
                return base.Equals(other);
            }

            // Equality is by quest id alone, so actions built from separately loaded quest objects
            // for id 12 are equal.
            return _quest.Id == otherAction._quest.Id;
        }
    }
}
