/*
 * Decides which loot customer, if any, arrives next, accepts loot customer taps and builds
 * reminder notifications. A customer's spawn chance rises linearly with the time since it last
 * left, between its schedule's minimum and maximum interval. PossibleLootCustomerItemId weighs
 * these chances against a default weight for an ordinary customer, which is returned as id 0.
 * UpdateLastLeaveTime accepts a tap only after the minimum interval. It then stores the time,
 * queues a change event and broadcasts a tap event.
 */
using UnityEngine;
using System;
using System.Collections.Specialized;
using Belsavel.Game;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;

namespace Belsavel.Game
{
    public class LootCustomerManager : Singleton<LootCustomerManager>, IAppNotificationDataSource
    {
        /// <summary>
        /// For each configured special customer, the trigger is intervalMax minus the time since it
        /// last left. With no user record, the last leave time is now, so the trigger equals
        /// intervalMax. For example, intervalMax 3600 and a leave 600 ago give a trigger of 3000.
        /// With no loot data, intervalMax stays 0, so the trigger is 0 or negative.
        /// </summary>
        public List<AppScheduleLocalNotification> GetScheduledNotification()
        {
            var scheduleList = new List<AppScheduleLocalNotification>();
            var specialCustomerIds = Singleton<AppConstants>.Instance.NotificationSpecialCustomersIds;
            foreach (int itemId in specialCustomerIds)
            {
                long lastLeaveTime = TimeUtils.Now;
                var userLootCustomer = Singleton<UserLootCustomerList>.Instance.LoadById(itemId);
                if (userLootCustomer != null)
                {
                    lastLeaveTime = userLootCustomer.LastLeaveTime;
                }
                
                long intervalMax = 0;
                var lootCustomer = Singleton<LootCustomerList>.Instance.LoadById(itemId);
                if (null != lootCustomer)
                {
                	var spawnInterval = lootCustomer.SpawnSchedule(Singleton<UserInfo>.Instance.Level);
                	if (null != spawnInterval)
	                {
	                    intervalMax = spawnInterval.intervalMax;
	                }
                }
                
                long triggerTime = intervalMax - (TimeUtils.Now - lastLeaveTime);
                // Skips only this customer; later ones still get their reminders.
                if (triggerTime < 0) continue;
                
                var itemMessage = Singleton<AppItemList>.Instance.LoadById(itemId);
                if (itemMessage == null) continue;
                
                // The item's base name is the only format parameter for the notification text.
                object[] parameters = new object[] { itemMessage.BaseItem.name};
                scheduleList.Add(new AppScheduleLocalNotification(4,
                                                                  (int)ProtobufInitializedData.NotificationCategory.NOTIFICATION_SPECIALCUST_WAITING,
                                                                  (int)triggerTime,
                                                                  itemId,
                                                                  "LN:SPECIAL_CUSTOMERS:REMINDER",
                                                                  parameters));
            }
            
            return scheduleList;
        }

        /// <summary>
        /// Customers that are invalid, already present, or have a weight of zero or less are
        /// skipped. Key 0 holds the default arrival weight, and a guess below a running sum selects
        /// that entry.
        /// </summary>
        public int PossibleLootCustomerItemId(List<int> existingCustomers)
        {
            int allProbability = 0;
            OrderedDictionary<int, int> probabilities = new OrderedDictionary<int, int>();

            foreach (LootCustomerMessage lootCustomer in Singleton<LootCustomerList>.Instance.LootCustomers) 
             {
                 int p;

                 if (!IsLootCustomerValid(lootCustomer))
                     continue;

                 if (existingCustomers.Contains(lootCustomer.itemId))
                     continue;

                 p = SpawnProbability(lootCustomer);

                 if (p <= 0)
                     continue;

                 allProbability += p;
                 probabilities.Add(lootCustomer.itemId, p);
             }

            allProbability += AppConstants.Instance.DefaultCustomerArrivalProbablity;
            // If every weight is zero, Range(0, 0) returns 0 and no running sum exceeds it, so the
            // method falls through to return 0.
            probabilities.Add(0, AppConstants.Instance.DefaultCustomerArrivalProbablity);
            // Integer Range excludes the upper bound, so guess runs from 0 to allProbability minus
            // 1.
            int guess = UnityEngine.Random.Range(0, allProbability);

            int sum = 0;

             foreach (KeyValuePair<int, int> customerProbability in probabilities) 
             {
                 sum += customerProbability.Value;

                 // Example: weights 10 and 90 give sums 10 and 100; guesses 0 to 9 pick the first.
                 if (guess < sum)
                     return customerProbability.Key;
             }

            return 0;
        }

        /// <summary>
        /// Returns 0 when there is no schedule, when the probability bounds are reversed, or when
        /// intervalMin is not below intervalMax, which also rules out dividing by zero. Elapsed
        /// time is capped at intervalMax and then interpolated. For example, intervals 100 to 300,
        /// chances 10 to 50 and elapsed 200 give 100 * 40 / 200 = 20, plus 10, which is 30.
        /// </summary>
        public int SpawnProbability(LootCustomerMessage lootCustomer)
        {
           int probability = 0;
            var spawnSchedule = lootCustomer.SpawnSchedule(Singleton<UserInfo>.Instance.Level);
           if (spawnSchedule == null)
               return probability;

           if (spawnSchedule.arrivalProbabilityMin > spawnSchedule.arrivalProbabilityMax)
               return probability;

           if (spawnSchedule.intervalMin >= spawnSchedule.intervalMax)
               return probability;

           // With no user record the last leave time is 0, so elapsed equals now, which the cap
           // brings down to intervalMax.
           long lastLeaveTime = 0;
           var userLootCustomer = Singleton<UserLootCustomerList>.Instance.LoadById(lootCustomer.itemId);
           if (userLootCustomer != null)
           {
               lastLeaveTime = userLootCustomer.LastLeaveTime;
           }

            long time = Math.Min(TimeUtils.Now - lastLeaveTime, spawnSchedule.intervalMax);
           if (time < spawnSchedule.intervalMin)
               return probability;

           // The product is computed as a long before division, and the cast truncates the
           // quotient.
           probability = (int)((time - spawnSchedule.intervalMin) * (spawnSchedule.arrivalProbabilityMax - spawnSchedule.arrivalProbabilityMin)
                               / (spawnSchedule.intervalMax - spawnSchedule.intervalMin));
           probability += spawnSchedule.arrivalProbabilityMin;


           return probability;
        }
        
        /// <summary>
        /// A customer is invalid when its item is missing, when its board item is marked as loot,
        /// or when the user's level is below the item's MinLevel.
        /// </summary>
        public bool IsLootCustomerValid(LootCustomerMessage lootCustomer)
        {
        	var itemMessage = Singleton<AppItemList>.Instance.LoadById(lootCustomer.itemId);
           if (itemMessage == null)
               return false;
               
            if (itemMessage.CellBoardItem.IsLoot)
            {
                return false;
            }

            if (UserInfo.Instance.Level < itemMessage.MinLevel)
                return false;

            return true;
        }

        /// <summary>
        /// A missing user record counts as a last leave time of 0. For example, a leave at 1000
        /// with intervalMin 300 is refused at 1200 and accepted from 1300 on.
        /// </summary>
        public bool CanUpdateLastLeaveTime(int customerItemId, long now)
        {
            var userLootCustomer = Singleton<UserLootCustomerList>.Instance.LoadById(customerItemId);
            
            var lootCustomerMessage = Singleton<LootCustomerList>.Instance.LoadById(customerItemId);
            if (lootCustomerMessage == null)
            {
                return false;
            }
            
            var spawnSchedule = lootCustomerMessage.SpawnSchedule(Singleton<UserInfo>.Instance.Level);
            if (spawnSchedule == null)
            {
                return false;
            }

            long minInterval = spawnSchedule.intervalMin;
            long lastLeaveTime = 0;
            
            if (userLootCustomer != null)
            {
                lastLeaveTime = userLootCustomer.LastLeaveTime;
            }
            
            if (lastLeaveTime + minInterval > now)
            {
                return false;
            }
            return true;
        }
        
        public bool UpdateLastLeaveTime(int customerItemId, Vector3 position)
        {
            // Now is read once, so the check, the stored time and the event time all agree.
            long now = TimeUtils.Now;
            
            // A refused tap changes nothing: no time is stored, no event is queued and nothing is
            // broadcast.
            if (!CanUpdateLastLeaveTime(customerItemId, now))
            {
                return false;
            }
            
            Singleton<UserLootCustomerList>.Instance.UpdateLastLeaveTime(customerItemId, now);
            
            LootCustomerCTATappedChangeEventMessage changeMessage = new LootCustomerCTATappedChangeEventMessage(customerItemId);
            changeMessage.ChangeEventMessage.time = now;
            changeMessage.dropPosition = position;
            Singleton<Belsavel.Core.ChangeEvents.ChangeEventController>.Instance.AddChangeEvent(changeMessage);
            
            // broadcast when a loot customer is tapped
            EventManager.BroadcastEvent(new TapLootCustomerCTATimesEvent(customerItemId));
            return true;
        }
    }
}
