using System;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Currency;

namespace Belsavel.Game
{
    /// <summary>
    /// Catches the restaurant up after the game was away: for the time it was paused, a customer
    /// per chair takes a serving each eating time from the counters with food and tips for it.
    /// Nothing is caught up while disabled.
    /// </summary>
    public class FastSimulationManager : Singleton<FastSimulationManager>
    {
        public static bool disabled;

        private long _pausedAt;

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                _pausedAt = TimeUtils.Now;
                return;
            }
            if (!disabled && _pausedAt > 0)
            {
                Simulate(TimeUtils.Now - _pausedAt);
            }
            _pausedAt = 0;
        }

        private void Simulate(long seconds)
        {
            int eatingTime = Math.Max(1, AppConstants.Instance.EatingTimeSchedule.GetCurrentValue(UserInfo.Instance.Level));
            long servings = NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.Chair).Length * (seconds / eatingTime);
            foreach (CounterCellBehaviour counter in CookingProductManager.Instance.CountersWithFood())
            {
                int taken = (int)Math.Min(servings, counter.TotalOrderQuantity);
                int tip = counter.IncomeFromServingQuantity(taken);
                if (taken > 0 && counter.ServeFood(taken))
                {
                    CurrencyManager.Instance.AddCurrency(tip, CurrencyManager.CurrencyType.CASH);
                    servings -= taken;
                }
            }
        }
    }
}
