/// <summary>
/// A goal that collects a number of one kind of thing; every goal of Levels.xml is one.
/// </summary>
public class CollectionGoal : BaklavaGoal
{
	/// <summary>
	/// What to collect, for the upcoming order's icon: the goal itself (goalType and itemType).
	/// </summary>
	public object descriptor {
		get { return this; }
	}
}
