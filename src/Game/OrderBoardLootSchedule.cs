/*
 * Picks the loot entry key for a player level from a level-to-key schedule held in the model's
 * data.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	public class OrderBoardLootSchedule : GameContextModel<IntToStringDictionaryMessage, OrderBoardLootSchedule>
	{
		private Dictionary<int, string> Schedule
		{
			get
			{
				return this.Data.data;
			}
		}

		/// <summary>
		/// Returns the value of the largest key that is above zero and not above level; with keys
		/// 1, 5 and 10 and level 7 it returns key 5's value, and with no such key it returns an
		/// empty string.
		/// </summary>
		public string GetLootEntryKeyForLevel( int level )
		{
			int start = 0;
			string currentLootEntryKey = string.Empty;

			foreach (var entry in this.Data.data.Keys)
			{
				if (entry > start && entry <= level)
				{
					start = entry;
					currentLootEntryKey = this.Data.data[ entry ];
				}
			}

			return currentLootEntryKey;
		}
	}
}
