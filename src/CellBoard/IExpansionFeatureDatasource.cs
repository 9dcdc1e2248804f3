namespace Belsavel.CellBoard
{
    /// <summary>The board side an expansion model works with: the player's expansion records.</summary>
    public interface IExpansionFeatureDatasource
    {
        UserExpansionMessage UserExpansion(int expansionId);

        void AddUserExpansion(UserExpansionMessage userExpansion);

        bool IsAdjacentExpansion(IExpansionMessage expansion);
    }
}
