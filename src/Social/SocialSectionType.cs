namespace Belsavel.Social
{
    /// <summary>The social dialog's sections, in the order it steps through them.</summary>
    public enum SocialSectionType
    {
        Requests,
        Gifts,
        Friends
    }
}
