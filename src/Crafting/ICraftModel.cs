namespace Belsavel.Crafting
{
    /// <summary>
    /// The crafting rules of one craft cell, for its CraftCellBehaviour. The behaviour keeps the
    /// craft state in the cell record (craftId, secondaryItemId = product, startTime = start);
    /// the model checks, charges and sends the change events.
    /// </summary>
    public interface ICraftModel
    {
        /// <summary>Checks that the craft can start on the cell and pays for it; false changes nothing.</summary>
        bool StartCraft(int craftId);

        /// <summary>The item the craft makes.</summary>
        int ProductItemId(int craftId);

        /// <summary>Seconds the craft takes.</summary>
        long CraftMaturity(int craftId);

        /// <summary>What finishing the running craft now costs.</summary>
        int FertilizeCost { get; }

        /// <summary>Pays for finishing the running craft now; false changes nothing.</summary>
        bool Fertilize();

        /// <summary>Opens the view where the player picks the craft for the idle cell.</summary>
        void PresentCraftView();
    }
}
