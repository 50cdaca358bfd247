/*
 * Power-up kinds; saved profiles store member names, so renaming one breaks loading.
 */
namespace Baklava
{
	public enum PowerUpType
	{
		Glove,
		Spatula,
		Sponge,
		Mixer,
		Knife,
		None,
		Undefined,
	}
}
