using System;
using UnityEngine;
using Belsavel.Rewards;
using Belsavel.InteractiveReward;

namespace Belsavel.Game.InteractiveReward
{
    public class AppInteractiveRewardPositionFinder : IInteractiveRewardPositionFinder
    {
        /// <summary>
        /// Picks a uniform random point in rect, centred on its position. For example, width 10
        /// with percentX 0.5 leaves x unchanged, and percentX 0 gives x minus 5.
        /// </summary>
        public Vector3 PositionForReward(IReward reward, Rect rect)
        {
            float percentX = UnityEngine.Random.Range(0f, 1f);
            float percentY = UnityEngine.Random.Range(0f, 1f);
            
            // Border the rect by half the width and height so that we have a rect (0f, 0f) to (1, 1)
            Vector3 result = new Vector3(rect.position.x, 0f, rect.position.y);
            result.x += (percentX * rect.width) - (rect.width / 2f);
            result.z += (percentY * rect.height) - (rect.height / 2f);
            
            return result;
        }
    }
}
