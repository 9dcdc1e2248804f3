/*
 * Keeps one leave-time record per item id in the context model's dictionary. Without loaded data,
 * lookups return null and updates are dropped.
 */
using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's loot-customer records by item id (context key "UserLootCustomerList").
    /// </summary>
    public class UserLootCustomerList : GameContextModel<ProtobufDictionary<int, UserLootCustomerMessage>, UserLootCustomerList>
    {
        public UserLootCustomerMessage LoadById(int itemId)
        {
            UserLootCustomerMessage message;
            return HasData() && Data.data.TryGetValue(itemId, out message) ? message : null;
        }

        public void UpdateLastLeaveTime(int itemId, long time)
        {
            if (!HasData())
            {
                return;
            }
            UserLootCustomerMessage message = LoadById(itemId);
            if (message == null)
            {
                // A missing record is created and stored before the time is set. The first update
                // for an id, say 42, therefore adds an entry rather than being lost.
                message = new UserLootCustomerMessage();
                Data.data[itemId] = message;
            }
            message.LastLeaveTime = time;
        }
    }
}
