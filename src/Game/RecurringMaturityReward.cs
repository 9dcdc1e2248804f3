/*
 * A reward built from an IntPercent. Count reports the percent's rounded value, both sprite names
 * resolve to one fixed timer icon, and the text comes from AppSharedStrings.
 */
using UnityEngine;

namespace Belsavel.Game {	
public class RecurringMaturityReward : Belsavel.Rewards.IReward {
	Belsavel.Core.IntPercent _rewardPercent;

	public RecurringMaturityReward( Belsavel.Core.IntPercent rewardPercent )
	{
		_rewardPercent = rewardPercent;
	}

	public void Apply()
	{
	}

	public string DisplaySpriteName()
	{
		return "icon_timer_small.png";
	}

	/// <summary>
	/// Reuses DisplaySpriteName, so changing that one string changes both sprites.
	/// </summary>
	public string DisplayInteractiveSpriteName()
	{
		return DisplaySpriteName();
	}

	public string DisplayText()
	{
		return AppSharedStrings.MasteryRewardCookTimeDisplayText;
	}

	/// <summary>
	/// Returns RoundedValue, so the shown count is the whole-number percent.
	/// </summary>
	public int Count()
	{
		return _rewardPercent.RoundedValue;
	}

	public string InteractiveSoundName { get { return "TODO"; } set { } }

	public string DisplaySpriteNameLarge { get { return "TODO"; } set { } }

	public int RewardPositionCategory() {
		return 0;
	}
}
}
