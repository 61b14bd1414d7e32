/// <summary>
/// The fight of an experience challenge.
/// </summary>
public class ChallengeStartTrigger : EnemyListTrigger
{
}
