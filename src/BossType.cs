/// <summary>
/// The boss of a tug-of-war level, parsed by name from a tug element's boss attribute.
/// </summary>
public enum BossType
{
	Sleepy,
	Kid,
	Queen,
	Police,
}
