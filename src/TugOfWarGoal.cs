using System.Collections.Generic;

/// <summary>
/// The boss of a tug-of-war level, the item types it wants and the pull that makes it happy.
/// </summary>
public class TugOfWarGoal
{
	public BossType bossType;
	public List<int> goodItems;
	public float normalizer;
}
