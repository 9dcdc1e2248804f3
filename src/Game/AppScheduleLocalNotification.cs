/*
 * Holds the data of one local notification: priority, category, id, time remaining, a localized
 * message and an optional category summary. The constructor only forwards to ReloadNotification,
 * so an instance can be refilled with new values later. Header is read from constants on every
 * access rather than stored.
 */
using System;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class AppScheduleLocalNotification : ILocalNotification
	{    	 
        private int _timeRemaining;
		private int _id;
		private int _priority;
		private int _category;
		private string _msg;
		private string _summaryText;

        public AppScheduleLocalNotification(int priority,int category, int timeRemaining,int id, string stringKey, params object[] args)
        {
            ReloadNotification(priority, category, timeRemaining, id, stringKey, args);
        }

        /// <summary>
        /// Overwrites every stored field except Type, which keeps its earlier value; the message
        /// text is looked up from stringKey, with args passed along to the lookup.
        /// </summary>
        public void ReloadNotification(int priority, int category, int timeRemaining, int id, string stringKey, params object[] args)
        {
            this._timeRemaining = timeRemaining;
            this._id = id;
            this._priority = priority;
            this._category = category;
            this._msg = AppStrings.Instance.StringForKey(stringKey, args);
            // Categories not listed have no summary.
            switch (this._category)
            {
                // Category is stored as an int, so each case casts the enum value to compare; the
                // summary keys are looked up without arguments.
                case (int)ProtobufInitializedData.NotificationCategory.NOTIFICATION_COOKING_COMPLETED:
                    this._summaryText = AppStrings.Instance.StringForKey("LN:COOKING:SUMMARY");          
                    break;

                case (int)ProtobufInitializedData.NotificationCategory.NOTIFICATION_GROCERY_ARRIVED:
                    this._summaryText = AppStrings.Instance.StringForKey("LN:GROCER:SUMMARY");
                    break;

                case (int)ProtobufInitializedData.NotificationCategory.NOTIFICATION_CONSTRUCTION_COMPLETED:
                    this._summaryText = AppStrings.Instance.StringForKey("LN:CONSTRUCTIONS:SUMMARY");
                    break;
                    
                case (int)ProtobufInitializedData.NotificationCategory.NOTIFICATION_EXPANSION_COMPLETED:
                    this._summaryText = AppStrings.Instance.StringForKey("LN:EXPANSION:SUMMARY");
                    break;

                case (int)ProtobufInitializedData.NotificationCategory.NOTIFICATION_SPECIALCUST_WAITING:
                    this._summaryText = AppStrings.Instance.StringForKey("LN:SPECIAL_CUSTOMERS:SUMMARY");
                    break;

                default:
                    this._summaryText = null;
                    break;

            }
        }

        public int Category
		{
			get { return _category;}
		}
		
		public int Priority
		{
			get { return _priority;}
		}
	
		public int Id
		{
			get { return _id; }
		}
		
		public string SummaryText
		{
			get{return _summaryText;}
		}
		
		public string NotificationMessage
		{
			get{return _msg;}
		}
		
		/// <summary>
		/// Returned exactly as passed to ReloadNotification; this class never counts it down.
		/// </summary>
		public int TimeRemaining
		{
			get{return _timeRemaining;}
		}
		
		public string Header
		{
			get
			{
				return AppConstants.Instance.NotificationHeader;
			}
		}
        /// <summary>
        /// Neither the constructor nor ReloadNotification sets this, so callers assign it
        /// separately.
        /// </summary>
        public int Type    
        {
            get; 
            set;           
        }

	}
}
