/*
 * Supplies the rows of the received-gifts list and accepts the selected gifts. The gift list is
 * fetched once in the constructor and kept for the life of the object. Its count and order drive
 * the element count, the per-index row setup and select-all. Each row takes the item thumbnail,
 * the sender's name and image, and its selected state from SelectionDelegate, which must be set
 * before rows are set up. OnExecuteTapped trims the selection to stay within the social point cap.
 * It then hands the remaining ids to the gifting model with a success callback and a limit-error
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.Items;
using Belsavel.Core.GameContext;

namespace Belsavel.Social
{
    public class SocialGiftsCollectionDataSource : ISocialCollectionDataSource
    {
        /// <summary>
        /// Image shown in the success slider after gifts are accepted.
        /// </summary>
        public static string socialImage = "image_social_currency.png";

        private List<GiftMessage> _gifts;
        public SocialGiftsCollectionDataSource()
        {
            // A null result is replaced by an empty list, so the section reports zero rows.
            _gifts = FBGiftingModel.Instance.AcceptAndResendGiftEntries();
            if(_gifts == null) 
            	_gifts = new List<GiftMessage>();
        }

        // ICollectionViewDataProvider
        public int GetElementsCount()
        {
            return _gifts.Count;
        }

        public string GetElementName(int index)
        {
            // Every row uses this cell name and a fixed 440 by 100 size, whatever the index.
            return "SocialCurrencyGiftCell";
        }

        public string GetStandinName(int index)
        {
            return "-------";
        }

        public Size GetElementSize(int index)
        {
            return new Size(440, 100);
        }

        public Size GetElementMinSize(int index)
        {
            return new Size(440, 100);
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 440;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 100;
        }

        // ICollectionElementCallbackSubscriber

        public void OnSetupElement(ICollectionViewElement element)
        {
            var view = element as SocialCurrencyGiftItemView;
            // The element's Index selects the gift at the same position in the list fetched by the
            // constructor.
            ConfigureGiftRow(view, _gifts[element.Index]);
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
        }

        private void ConfigureGiftRow(SocialCurrencyGiftItemView view, GiftMessage gift)
        {
            // The thumbnail stays empty when the item list does not know the gift's item id.
            var thumbnail = string.Empty;
            CellBoardItemList itemInfoDictionary = Singleton<CellBoardItemList>.Instance;
            if(itemInfoDictionary.ContainsKey(gift.itemId))
            {
                var itemData = Singleton<CellBoardItemList>.Instance.LoadById(gift.itemId);
                thumbnail = itemData.CellBoardItem.thumbnail;
            }

            var senderImagePath = FacebookDisplayInfoHelper.GetProfileImageLink(gift.senderFbuid);
            var displayName = FacebookDisplayInfoHelper.GetFriendNameOrDefault(gift.senderFBName);
            view.Configure(new SocialCurrencyGiftItemViewConfig
            {
                selectionDelegate = SelectionDelegate,
                requestId = gift.giftId,	// rename as asset is a re-used
                imagePath = senderImagePath,	
                giftImagePath = thumbnail,	
                friendName = displayName,
                giftAmount = gift.itemQuantity,
                defaultSelected = SelectionDelegate.IsSocialIdSelected(gift.giftId),
                senderLevel = gift.senderLevel,
            });
        }

        // ISocialCollectionDataSource
        public ISocialSelectionDelegate SelectionDelegate { get; set; }
        public string ExecuteButtonText
        {
        	get{ return AppSharedStrings.SocialButtonGifts;}
        }
        /// <summary>
        /// Adds every gift id. Ids already in the set are kept once.
        /// </summary>
        public void SelectAll(HashSet<string> selectedItems)
        {
            for (var i = 0; i < _gifts.Count; ++i)
            {
                selectedItems.Add(_gifts[i].giftId);
            }
        }
        // return: bool indicating whether the flow continues
        public bool OnExecuteTapped(HashSet<string> selectedItems)
        {
            var success = true;
            // At or above the cap an error is shown and nothing is accepted. False makes the
            // caller dismiss the screen.
            if (AppUserInfo.Instance.SocialPoint >= AppConstants.Instance.SocialPointsCap)
            {
                var error = new MessageViewController(AppSharedStrings.FailMessageTitle,
                        AppSharedStrings.FBMaxQuickServe, "MessageDialog",
                        null, null, null, null);
                MessageViewController.Present(error, ViewPresentation.Immediate);
                return false;
            }
            else if (AppUserInfo.Instance.SocialPoint + selectedItems.Count > AppConstants.Instance.SocialPointsCap)
            {
                //remove last few items_selectedSocialIds here
                var itemsToRemove = (AppUserInfo.Instance.SocialPoint + selectedItems.Count) - AppConstants.Instance.SocialPointsCap;
                //copy selected items to array
                var selectedItemsArray = new string[selectedItems.Count];
                // Example: with 8 points, a cap of 10 and 5 selected, 8 + 5 - 10 = 3 ids are
                // removed and 2 stay. The removed ids are the first 3 in the set's enumeration
                // order, which a HashSet does not tie to selection order.
                selectedItems.CopyTo(selectedItemsArray);
                //remove items from array
                for (int i = 0; i < itemsToRemove; i++)
                {
                    // Ids are removed from the set while looping over the array copy, so the set
                    // is never changed during its own enumeration.
                    selectedItems.Remove(selectedItemsArray[i]);
                }
                //show error
                var error = new MessageViewController(AppSharedStrings.FailMessageTitle,
                        AppSharedStrings.FBMaxQuickServe, "MessageDialog",
                        null, null, null, null);
                MessageViewController.Present(error, ViewPresentation.Immediate);
                // The trimmed selection is still accepted below. False only tells the caller to
                // dismiss afterwards.
                success = false;
            }

            FBGiftingModel.Instance.AcceptAndResendGifts(selectedItems, delegate(int itemId,int quantity) {
                // Only rewards with the social point item id raise the local social point total.
                if(itemId == AppConstants.Instance.SocialPointsItemId)
                    AppUserInfo.Instance.SocialPoint += quantity;
            }, "Accept gift","Accept",null,ReceivedSlider,AcceptGiftLimitReachedError);
            return success;
        }

        private void ReceivedSlider(int count)
        {
            // The count reported by the gifting model fills the placeholder of the received-gifts
            // message.
            string successText = String.Format(AppSharedStrings.SocialReceivedGifts, count);
            var slider = new MessageSliderViewController(successText, socialImage);
            MessageSliderViewController.Present(slider, ViewPresentation.Immediate);
        }

        private void AcceptGiftLimitReachedError() {
            var error = new MessageViewController(AppSharedStrings.FailMessageTitle, 
            			AppStrings.Instance.StringForKey("FB:GIFTING:ACCEPT_GIFT_LIMIT_REACHED"), 
            			"MessageDialog", null, null, null, null);
            MessageViewController.Present(error, ViewPresentation.Immediate);
        } 
    }
}
