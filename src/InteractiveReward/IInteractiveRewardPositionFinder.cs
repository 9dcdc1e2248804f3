using Belsavel.Rewards;
using UnityEngine;

namespace Belsavel.InteractiveReward
{
    /// <summary>Picks where in an area a reward appears in the world.</summary>
    public interface IInteractiveRewardPositionFinder
    {
        Vector3 PositionForReward(IReward reward, Rect rect);
    }
}
