using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Loads the example's scenes and steps them, keeping what the game logs.</summary>
static class Play
{
    public static readonly List<string> log = new List<string>();

    /// <summary>Loads the level; before runs after its objects wake, before the level starts.</summary>
    public static void Level(Action before = null)
    {
        Start(7, () => { LevelScene.Load(); before?.Invoke(); });
    }

    public static void MiniGame(int seed = 1)
    {
        Start(seed, MiniGameScene.Load);
    }

    static void Start(int seed, Action load)
    {
        UnityEngine.Random.InitState(seed);
        log.Clear();
        Debug.output = log.Add;
        load();
        Host.Step();
    }

    public static IEnumerable<string> Errors { get { return log.Where(l => l.StartsWith("ERROR")); } }

    /// <summary>Steps until the condition holds, for at most the given seconds.</summary>
    public static bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Host.frameTime)
        {
            if (condition()) return true;
            Host.Step();
        }
        return condition();
    }

    public static IEnumerable<Transform> Spawned(SpawnPool pool)
    {
        return pool.transform.Cast<Transform>().Where(t => pool.IsSpawned(t));
    }

    public static Transform Ground(Enemy_Speical_AI spawn)
    {
        return Spawned(UIManager.enemySpawnPool).First(t => t.GetComponent<EnemyLeftOrRightFind>() != null && t.GetComponent<EnemySpeicalAI>().enemySpeicalAI == spawn);
    }

    public static Transform Flyer()
    {
        return Spawned(UIManager.enemySpawnPool).First(t => t.GetComponent<EnemyFlyFollow>() != null);
    }

    public static void PlayerAt(float x, float y = 0f)
    {
        PlayerController.curPlayer.transform.position = new Vector3(x, y, 0);
    }
}
