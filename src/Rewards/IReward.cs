namespace Belsavel.Rewards
{
    /// <summary>A reward the player gets: applying it, and how it is shown.</summary>
    public interface IReward
    {
        void Apply();

        int Count();

        /// <summary>Groups rewards that are placed together when shown in the world.</summary>
        int RewardPositionCategory();

        string DisplaySpriteName();

        string DisplayInteractiveSpriteName();

        string DisplayText();

        string InteractiveSoundName { get; set; }

        string DisplaySpriteNameLarge { get; set; }
    }
}
