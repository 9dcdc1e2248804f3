namespace Belsavel.Social
{
    /// <summary>What the social dialog does after its execute button: next section, close, or stay.</summary>
    public enum SocialViewFlow
    {
        SocialViewContinue,
        SocialViewDismiss,
        SocialViewDoNothing
    }
}
