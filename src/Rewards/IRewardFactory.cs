using System.Collections.Generic;

namespace Belsavel.Rewards
{
    /// <summary>Turns a reward descriptor into the rewards it holds.</summary>
    public interface IRewardFactory
    {
        List<IReward> MakeRewardsWithDescriptor(IRewardDescriptor descriptor);
    }
}
