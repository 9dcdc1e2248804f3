namespace Belsavel.InputHandling
{
    /// <summary>A component that hears when its object is selected and deselected, while active.</summary>
    public interface ISelectionSubscriber
    {
        void OnManagedSelection();

        void OnManagedDeselection();

        bool IsActive();
    }
}
