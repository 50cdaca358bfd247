/// <summary>
/// Another boss character adding no members to BossCharacter's own.
/// </summary>
public class Sleepless : BossCharacter
{
}
