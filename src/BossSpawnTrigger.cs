using UnityEngine;

/// <summary>
/// Where the boss comes in.
/// </summary>
public class BossSpawnTrigger : MonoBehaviour
{
}
