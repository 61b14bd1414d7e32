using UnityEngine;

/// <summary>
/// Base of the enemies' AI.
/// </summary>
public class EnemyAIBase : MonoBehaviour
{
	public enum Enemy_State
	{
		Normal,
	}
}
