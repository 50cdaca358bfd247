/// <summary>
/// Kinds of tile for level descriptors; Tortilla is the only one.
/// </summary>
public enum TileType
{
	Tortilla,
}
