/// <summary>
/// The key for the files written with Crypto: GP11 when writing, GP12 when reading. Both give the
/// same key, or a saved file could not be read back.
/// </summary>
public static class UserDData
{
	const string key = "SnackTruckFever.Baklava.LocalData.v1";

	public static string GP11()
	{
		return key;
	}

	public static string GP12()
	{
		return key;
	}
}
