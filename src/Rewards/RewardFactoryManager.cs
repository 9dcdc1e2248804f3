namespace Belsavel.Rewards
{
    /// <summary>The reward factory in use: the one the app set, else the framework's own.</summary>
    public static class RewardFactoryManager
    {
        private static readonly IRewardFactory s_defaultFactory = new DefaultRewardFactory();
        private static IRewardFactory s_factory;

        public static void SetFactory(IRewardFactory factory)
        {
            s_factory = factory;
        }

        public static IRewardFactory GetDefaultFactory()
        {
            return s_defaultFactory;
        }

        public static IRewardFactory GetFactory()
        {
            return s_factory ?? s_defaultFactory;
        }
    }
}
