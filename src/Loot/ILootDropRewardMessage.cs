namespace Belsavel.Loot
{
    /// <summary>What a loot drop gives.</summary>
    public interface ILootDropRewardMessage
    {
    }
}
