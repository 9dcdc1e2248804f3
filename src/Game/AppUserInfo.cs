/*
 * Exposes the player's account message from the game context, and reads or writes social points
 * through board storage. A write changes the stored count by the difference from the current
 * count.
 */
using Belsavel.CellBoard;
using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's account record (context key "AppUserInfo") and social points, which are the
    /// stored items of AppConstants.SocialPointsItemId.
    /// </summary>
    public class AppUserInfo : GameContextModel<AppUserInfoMessage, AppUserInfo>
    {
        public AppUserInfoMessage UserInfo
        {
            // With no stored data, a new empty message is returned on each read.
            get { return Data ?? new AppUserInfoMessage(); }
        }

        public int SocialPoint
        {
            get { return BoardStorageManager.Instance.GetNumberInStorage(AppConstants.Instance.SocialPointsItemId); }
            set
            {
                int itemId = AppConstants.Instance.SocialPointsItemId;
                // If 10 are stored, setting 7 removes 3 and setting 12 stores 2; setting the same
                // value changes nothing.
                int change = value - SocialPoint;
                if (change > 0)
                {
                    BoardStorageManager.Instance.StoreBoardItem(itemId, change, false);
                }
                else if (change < 0)
                {
                    BoardStorageManager.Instance.RemoveBoardItem(itemId, -change);
                }
            }
        }
    }
}
