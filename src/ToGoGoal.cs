/// <summary>
/// A to-go order: takes pieces of its item type like a piece order; a dynamic one has its own
/// level-start icon.
/// </summary>
public class ToGoGoal : CollectionGoal
{
	public bool isDynamic;
}
