/*
 * Kinds of quest task; the members take the values 0 to 6 in order, so reordering them renumbers
 * serialized tasks.
 */
namespace Belsavel.Quests
{
    /// <summary>What a quest task counts.</summary>
    public enum QuestTaskType
    {
        QuestTaskSpendCoins,
        QuestTaskSpendInventoryItems,
        QuestTaskGainItems,
        QuestTaskPurchaseItems,
        QuestTaskCollectIngredients,
        QuestTaskStartCrafts,
        QuestTaskHarvestItems
    }
}
