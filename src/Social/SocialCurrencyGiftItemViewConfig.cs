/*
 * Carries what one gift row needs into SocialCurrencyGiftItemView.Configure, which applies every
 * field each time a row is reused.
 */
namespace Belsavel.Social
{
    public class SocialCurrencyGiftItemViewConfig
    {
        public ISocialSelectionDelegate selectionDelegate;
        public string requestId;
        public string imagePath;
        public string giftImagePath;
        public string friendName;
        public int giftAmount;
        public bool defaultSelected;
        public int senderLevel;
    }
}
