/// <summary>
/// The coins and lives bar at the top of the screen.
/// </summary>
public class Dashboard
{
	/// <summary>
	/// Height in UI units (the UI camera shows 1136 units from top to bottom).
	/// </summary>
	public static float dashboardHeight = 100f;
}
