namespace BaklavaData
{
	/// <summary>
	/// Kinds of message between friends; DataFunctions turns them into the strings sent to the
	/// server and back.
	/// </summary>
	public enum BaklavaMessageType
	{
		Unknown,
		LifeSent,
		LifeRequested,
		RoadBlockPassSent,
		RoadBlockPassRequested,
		AppInvite,
	}
}
