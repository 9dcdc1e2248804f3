namespace Belsavel.CellBoard
{
    /// <summary>Something hung on a wall block (a door, a picture): told when it is put on or taken off a wall.</summary>
    public interface IWallDecoration
    {
        void OnParentDecoration(WallBlock wall);

        void OnDeparentDecoration(WallBlock oldWall);
    }
}
