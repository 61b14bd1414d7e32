/// <summary>
/// The force battle: the level stops the player here until its enemies are dead.
/// </summary>
public class ForceBattleTrigger : EnemyListTrigger
{
}
