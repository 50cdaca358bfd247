/// <summary>
/// What a spend answers: NoProblem = done at once; Now = the server request is sent and the
/// result comes through the callbacks; Impossible = it can't be tried now (no GameSparks session);
/// NeedsHardCoins / NeedsSoftCoins = the player must get more of that currency first.
/// </summary>
public class BaklavaTransactions
{
	public enum TransactionPossibility
	{
		NoProblem,
		Now,
		Impossible,
		NeedsHardCoins,
		NeedsSoftCoins,
	}
}
