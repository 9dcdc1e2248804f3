namespace Belsavel.UI
{
    /// <summary>A component of a reusable view, told when the view is stored and reused.</summary>
    public interface IRecyclable
    {
        void OnReuse();

        void OnStore();
    }
}
