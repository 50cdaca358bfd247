namespace GameSparks.Platforms
{
	/// <summary>
	/// Called first thing on start-up as a reminder that the GameSparks platform base is modified
	/// for this game; it does nothing.
	/// </summary>
	public static class ReminderToCheckPlatformBaseModifications
	{
		public static void ReminderToCheckPlatformBaseModificationsFunction()
		{
		}
	}
}
