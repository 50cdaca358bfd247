/// <summary>
/// A boss character with no members beyond those of BossCharacter.
/// </summary>
public class Queen : BossCharacter
{
}
