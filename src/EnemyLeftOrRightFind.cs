using UnityEngine;

/// <summary>
/// The ground enemies' AI, which EnemySpeicalAI sets up and shows.
/// </summary>
public class EnemyLeftOrRightFind : EnemyAIBase
{
	public EnemyAIData m_EnemyAIData;
	public EnemyControll m_EnemyControll;
	public Collider m_Collider;
	public GameObject enemyShield;
	public Enemy_GROUND_AI enemyAI;
	public bool specialAI;
	public float distanceByPlayer;
	/// <summary>
	/// 99999 means not measured yet.
	/// </summary>
	public float distance = 99999;

	void Awake()
	{
		m_EnemyAIData = GetComponent<EnemyAIData>();
		m_EnemyControll = GetComponent<EnemyControll>();
		m_Collider = GetComponent<Collider>();
	}
}
