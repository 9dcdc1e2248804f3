/*
 * Supplies the rows of the received-requests list and accepts the selected requests. Requests are
 * fetched once in the constructor, and their order sets each row's index, the element count and
 * the select-all ids. Each row is built from the request's sender image link, display name and
 * level, with its selected state read back from SelectionDelegate. Accepting is handed to the
 * gifting model with a success slider callback and a limit-error callback. The flow always
 * continues afterwards.
 */
using System;
using System.Collections.Generic;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Social;
using Belsavel.Core.GameContext;

namespace Belsavel.Social
{
    public class SocialRequestsCollectionDataSource : ISocialCollectionDataSource
    {
        public static string socialImage = "image_social_currency.png";

        private List<ReceivedRequestMessage> _requests;
        public SocialRequestsCollectionDataSource()
        {
            _requests = FBGiftingModel.Instance.RequestEntries();
            // A null result becomes an empty list, so the section reports zero rows.
            if(_requests == null) 
                _requests = new List<ReceivedRequestMessage>();
        }

        // ICollectionViewDataProvider
        public int GetElementsCount()
        {
            return _requests.Count;
        }

        public string GetElementName(int index)
        {
            // Every row uses this cell name and a fixed 440 by 100 size, whatever the index.
            return "SocialCurrencyRequestCell";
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
            var view = element as SocialCurrencyRequestItemView;
            // The element's Index selects the request at that position in the list captured at
            // construction.
            ConfigureRequestRow(view, _requests[element.Index]);
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
        }

        private void ConfigureRequestRow(SocialCurrencyRequestItemView view, ReceivedRequestMessage request)
        {
            var senderImagePath = FacebookDisplayInfoHelper.GetProfileImageLink(request.senderFbuid);
            var displayName = FacebookDisplayInfoHelper.GetFriendNameOrDefault(request.facebookName);

            view.Configure(new SocialCurrencyRequestItemViewConfig
            {
            selectionDelegate = SelectionDelegate,
            requestId = request.requestId,
            imagePath = senderImagePath,
            friendName = displayName,
            defaultSelected = SelectionDelegate.IsSocialIdSelected(request.requestId),
            senderLevel = request.senderLevel,
        });
        }

        // ISocialCollectionDataSource
        public ISocialSelectionDelegate SelectionDelegate { get; set; }
        public string ExecuteButtonText
        {
            get{ return AppSharedStrings.SocialButtonRequests;}
        }
        /// <summary>
        /// Adds every request id. Ids already in the set are kept once.
        /// </summary>
        public void SelectAll(HashSet<string> selectedItems)
        {
            for (var i = 0; i < _requests.Count; ++i)
            {
                selectedItems.Add(_requests[i].requestId);
            }
        }
        // return: bool indicating whether the flow continues
        public bool OnExecuteTapped(HashSet<string> selectedItems)
        {
            // No social point cap is checked here, and every selected id is passed to the model.
            FBGiftingModel.Instance.AcceptRequests(
                selectedItems, "Accept request",
                "Accept", null, SentSlider, AcceptAskForHelpOrSendGiftLimitReachedError);
            // True tells the caller to move on to the next section.
            return true;
        }

        private void SentSlider(int count)
        {
            // The count reported by the model fills the placeholder of the sent message.
            string successText = string.Format(AppSharedStrings.SocialSentGifts, count);
            var slider = new MessageSliderViewController(successText, socialImage);
            MessageSliderViewController.Present(slider, ViewPresentation.Immediate);
        }

        private void AcceptAskForHelpOrSendGiftLimitReachedError() {
            var error = new MessageViewController(AppSharedStrings.FailMessageTitle, 
            			AppStrings.Instance.StringForKey("FB:GIFTING:ACCEPT_ASK_FOR_HELP_LIMIT_REACHED"), 
            			"MessageDialog", null, null, null, null);
            MessageViewController.Present(error, ViewPresentation.Immediate);
        } 
    }

}
