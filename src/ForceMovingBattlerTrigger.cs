/// <summary>
/// The force battle of a force-moving level.
/// </summary>
public class ForceMovingBattlerTrigger : EnemyListTrigger
{
}
