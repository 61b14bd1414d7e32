using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level's start: it builds the map from its placeholders, resets the numbers and begins the
/// game. It also holds what the level's scripts share.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public static LevelManager Instance;
	public static bool gameIsBegin;
	public static bool gameIsOver;
	public static GameObject effectroot;

	public Game_Type_Enum GameType;
	public PLAY_MODE_ENUM MPlayMode;
	public int MCurrentLevel;
	public STMap stMap;
	public MapManager sceneManager;
	public SceneCamera sceneCamera;
	public List<EnemyAIData> enemies = new List<EnemyAIData>();
	public ForceBattleTrigger forceBattleTrigger;
	public ForceMovingBattlerTrigger forceMovingBattlerTrigger;

	void Awake()
	{
		Instance = this;
		gameIsBegin = false;
		gameIsOver = false;
		effectroot = new GameObject("EffectRoot");
	}

	void Start()
	{
		sceneManager.InitSceneObjects();
		sceneManager.BuildScene();
		FontCreate.Instance.Build();
		gameIsBegin = true;
	}

	public int GetEnemyAttack(int enemyIndex)
	{
		return stMap.enemyAttack[enemyIndex];
	}

	public int GetEnemyHp(int enemyIndex)
	{
		return stMap.enemyHp[enemyIndex];
	}
}

/// <summary>
/// A map's data: its id and each of its enemies' attack and hp.
/// </summary>
[System.Serializable]
public class STMap
{
	public int id;
	public int[] enemyAttack;
	public int[] enemyHp;
}
