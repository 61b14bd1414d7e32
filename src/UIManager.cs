using UnityEngine;

/// <summary>
/// Hands out the scene's pools and the player's profile to the game's scripts.
/// </summary>
public class UIManager : MonoBehaviour
{
	public static SpawnPool enemySpawnPool;
	public static SpawnPool playerSpawnPool;
	public static SpawnPool uiFontPool;
	public static SpawnPool uiPool;
	public static PlayerInfo playerInfo = new PlayerInfo();

	[SerializeField]
	private SpawnPool m_EnemySpawnPool;
	[SerializeField]
	private SpawnPool m_PlayerSpawnPool;
	[SerializeField]
	private SpawnPool m_UIFontPool;
	[SerializeField]
	private SpawnPool m_UIPool;

	void Awake()
	{
		enemySpawnPool = m_EnemySpawnPool;
		playerSpawnPool = m_PlayerSpawnPool;
		uiFontPool = m_UIFontPool;
		uiPool = m_UIPool;
	}
}

/// <summary>
/// The player's profile.
/// </summary>
public class PlayerInfo
{
	public int characterid;
}
