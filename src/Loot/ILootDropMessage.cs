namespace Belsavel.Loot
{
    /// <summary>An entry of a loot table.</summary>
    public interface ILootDropMessage
    {
        bool IsValid();

        ILootDropRewardMessage GetLootDropReward();

        BaseLootDropMessage BaseLootDrop();
    }
}
