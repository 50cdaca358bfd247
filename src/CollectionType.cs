namespace Baklava
{
	/// <summary>
	/// Why a piece was cleared.
	/// </summary>
	public enum CollectionType
	{
		Match,
		SuperItem,
		PowerUp,
		ProductExplosion,
	}
}
