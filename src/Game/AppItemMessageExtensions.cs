/*
 * An item is shown in the store when it is unlocked or already held in board storage.
 */
using Belsavel.CellBoard;
using Belsavel.Core;

namespace Belsavel.Game
{
    public static class AppItemMessageExtensions
    {
        public static bool IsVisibleInStore(this AppItemMessage item)
        {
            return item.IsUnlocked || BoardStorageManager.Instance.HasItem(item.ItemId);
        }
    }
}
