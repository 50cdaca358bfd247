/// <summary>
/// A tile of a level: its kind, its layers and its cell.
/// </summary>
public class TileDescriptor
{
	public TileType tileType;
	public int numLayers;
	public int row;
	public int col;
}
