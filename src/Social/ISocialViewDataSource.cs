namespace Belsavel.Social
{
    /// <summary>What the social dialog's view asks of its controller.</summary>
    public interface ISocialViewDataSource
    {
        string ExecuteButtonText { get; }

        void PresentCollectionViewController(SocialItemCollectionView collectionView);
        void OnClosePressed();
        void OnToggle(bool toggleOn);
        void OnExecuteButtonPressed();
        void UpdateSelectAll(bool toggleOn);
    }
}
