namespace Belsavel.Rewards
{
    /// <summary>What the framework's rewards share: an amount, a position group and the sound and large sprite the app sets.</summary>
    public abstract class Reward : IReward
    {
        /// <summary>Position groups: currencies, experience, items, unlocks.</summary>
        protected const int kCurrencyPosition = 1;
        protected const int kExperiencePosition = 2;
        protected const int kItemPosition = 3;
        protected const int kUnlockPosition = 4;

        private readonly int _count;
        private readonly int _positionCategory;

        protected Reward(int count, int positionCategory)
        {
            _count = count;
            _positionCategory = positionCategory;
        }

        public abstract void Apply();

        public abstract string DisplaySpriteName();

        public abstract string DisplayText();

        public int Count()
        {
            return _count;
        }

        public int RewardPositionCategory()
        {
            return _positionCategory;
        }

        public string DisplayInteractiveSpriteName()
        {
            return DisplaySpriteName();
        }

        public string InteractiveSoundName { get; set; }

        public string DisplaySpriteNameLarge { get; set; }
    }
}
