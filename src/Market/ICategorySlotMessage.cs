namespace Belsavel.Market
{
    /// <summary>An entry of the shop's tab list.</summary>
    public interface ICategorySlotMessage
    {
        CategorySlotMessage BaseCategorySlot { get; }

        int[] Category { get; }
    }
}
