namespace Belsavel.Social
{
    /// <summary>Keeps which rows (by social id) of a social list are selected.</summary>
    public interface ISocialSelectionDelegate
    {
        bool AddSelectedSocialId(string socialId);
        bool RemoveSelectedSocialId(string socialId);
        bool IsSocialIdSelected(string socialId);
    }
}
