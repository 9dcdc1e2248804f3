/*
 * Converts a protobuf-loaded table of cumulative experience thresholds into a level and a progress
 * fraction. The table's length is the level cap, and entry n-1 is where level n ends.
 */
using Belsavel.Core;
using ProtoBuf;

namespace Belsavel.Game
{
	public class LevelScheduleManager : GameContextModel<LevelScheduleMessage, LevelScheduleManager>
	{
		public LevelScheduleManager() : base()
		{
		}

		public int[] Schedule{
			get { return Data.MaxExp; }
		}

		public int MaxLevel
		{
			get { return (!HasData() || Schedule == null) ? 0 : Schedule.Length; }
		}

		public float GetExperiencePercentage(int level, int experience)
		{
			if (level >= MaxLevel)
			{
				return 1f;
			}

			// With thresholds {100, 250, 500}, level 2 and 120 experience give (120-100)/(250-100)
			// ≈ 0.13.
			float prevLevelExp = (level <= 1) ? 0 : Schedule[level - 2];
			float nextLevelExp = Schedule[level - 1] - prevLevelExp;
			if (nextLevelExp == 0f)
			{
				return 1f;
			}
			return (experience - prevLevelExp) / nextLevelExp;
		}

		public int GetLevelForExperience(int experience)
		{
			int index = 0;

			// The level is one past the first threshold above the experience, capped at MaxLevel:
			// 120 experience on that table stops at index 1, giving level 2.
			for (; index < MaxLevel; index++)
			{
				if( Schedule[index] > experience) { 
					break;
				}
			}

			return (System.Math.Min(index + 1, MaxLevel));
		}
	}

	[System.Serializable, ProtoContract]
	public class LevelScheduleMessage : Belsavel.Core.Protobuf.ProtobufMessage
	{
		[ProtoMember(1, Name="maxExp")]
		[UnityEngine.SerializeField]
		private int[] _maxExp;
		public int[] MaxExp {
			get { return _maxExp; }
		}
	}
}
