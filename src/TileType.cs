
public enum TileType
{
	Tortilla,
}
