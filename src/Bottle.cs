/// <summary>
/// A collectable bottle; no level of this board drops one.
/// </summary>
public class Bottle : GameItem
{
}
