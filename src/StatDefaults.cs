/// <summary>
/// One stat's row of StatDefaultsListing: the stat value of one upgrade level, and the price of it,
/// both growing linearly with the level.
/// </summary>
public class StatDefaults
{
	readonly float upgradeBase;
	readonly float upgradeGrowth;
	readonly float costBase;
	readonly float costGrowth;

	public StatDefaults (float upgradeBase, float upgradeGrowth, float costBase, float costGrowth)
	{
		this.upgradeBase = upgradeBase;
		this.upgradeGrowth = upgradeGrowth;
		this.costBase = costBase;
		this.costGrowth = costGrowth;
	}

	public float GetUpgradeStatValue (int level)
	{
		return upgradeBase + upgradeGrowth * level;
	}

	public float GetCostValue (int level)
	{
		return costBase + costGrowth * level;
	}
}
