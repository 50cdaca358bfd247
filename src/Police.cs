/// <summary>
/// A boss character that adds no members of its own to BossCharacter.
/// </summary>
public class Police : BossCharacter
{
}
