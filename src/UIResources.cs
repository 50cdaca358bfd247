/*
 * Holds the power-up icons set in the inspector and picks the sprite for a PowerUpType, which the
 * power-up popups use.
 */
using UnityEngine;
using Baklava;

/// <summary>
/// Sprites the popups share.
/// </summary>
public class UIResources : MonoBehaviour
{
	public Sprite gloveIcon;
	public Sprite spatulaIcon;
	public Sprite spongeIcon;
	public Sprite mixerIcon;
	public Sprite knifeIcon;

	public Sprite PowerUpIconForType(PowerUpType puType)
	{
		switch(puType)
		{
		case PowerUpType.Glove:
			return gloveIcon;
		case PowerUpType.Spatula:
			return spatulaIcon;
		case PowerUpType.Sponge:
			return spongeIcon;
		case PowerUpType.Mixer:
			return mixerIcon;
		case PowerUpType.Knife:
			return knifeIcon;
		}
		// None, Undefined and any other value get no sprite.
		return null;
	}
}
