using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts a scene as the engine would load it, plays the player's part (walking, striking,
/// tapping) and steps the loop, printing what the game does.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // No argument gives the usage line and exit code 1.
        string scene = args.Length > 0 ? args[0] : "";
        if (scene == "level") PlayLevel();
        else if (scene == "minigame") PlayMiniGame();
        else
        {
            Console.WriteLine("usage: dotnet run --project example -- level|minigame");
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// One decimal in a five-wide field, e.g. 12 s prints as "[ 12.0s] ".
    /// </summary>
    static string Clock() { return string.Format("[{0,5:F1}s] ", Time.time); }

    /// <summary>Loads a scene with a fixed seed, so that a run prints the same each time.</summary>
    static void Start(int seed, Action load)
    {
        UnityEngine.Random.InitState(seed);
        // Set before load, so lines printed while the scene builds get a time too.
        Debug.output = line => Console.WriteLine(Clock() + line);
        load();
        Host.Step();
    }

    static void PlayLevel()
    {
        Start(7, LevelScene.Load);
        Host.Step();
        MapManager map = LevelScene.map;
        Console.WriteLine("Map built:");
        foreach (Transform road in map.roadRoot)
            Console.WriteLine("  " + road.name + (road.childCount > 0 ? " -> " + road.GetChild(0).name + " tag " + road.GetChild(0).tag : ""));
        Console.WriteLine("  terminal " + (map.escape != null) + ", boss spawn " + (map.bossSpawnTrigger != null) + ", boss camera at " + map.bossCameraPos.position);
        Console.WriteLine("  lifts " + map.LiftCount + " (paths " + string.Join(", ", iTweenPath.paths.Keys) + "), special lifts " + map.specialLifts.Count);
        // Only breakable nodes with a child, that is, those that received a variant.
        Console.WriteLine("  breakables " + string.Join(", ", map.GetComponentsInChildren<Transform>().Where(t => t.name == "BreakableSceneObject" && t.childCount > 0).Select(t => t.GetChild(0).name)));
        foreach (Transform enemy in UIManager.enemySpawnPool.transform)
            Console.WriteLine("  enemy " + enemy.name + " at " + enemy.position + " " + EnemyState(enemy));
        Console.WriteLine("  flying enemies listed in LevelManager: " + LevelManager.Instance.enemies.Count);

        PlayerController player = PlayerController.curPlayer;
        int hp = player.DataHp;
        float nextStrike = 0, nextReport = 1;
        bool lightning = false, striking = false;
        PlayerController.DebuffType debuff = player.curDebuffType;
        Dictionary<Transform, string> states = new Dictionary<Transform, string>();
        int bullets = 0;
        // Ends at 40 s of game time, or when the player's hp drops to 0 or below.
        while (Time.time < 40f && player.DataHp > 0)
        {
            Vector3 at = player.transform.position;
            // The first living enemy in the list within 2.5 in x, not the nearest one.
            EnemyAIData foe = LevelManager.Instance.enemies.FirstOrDefault(e => !e.isDead && Mathf.Abs(e.transform.position.x - at.x) < 2.5f);
            if (foe != null && Time.time >= nextStrike)
            {
                // At most one strike per second.
                nextStrike = Time.time + 1f;
                player.target = foe.transform;
                foe.GetComponent<ITakeDamage>().TakeDamage(player.gameObject, 12, DAMAGE_TYPE_ENUM.damage_type_normal, 20);
                Console.WriteLine(Clock() + "player strikes " + foe.name + ": its hp " + foe.DataHp + ", " + MainGameUIManager.Instance.target3Text);
            }
            else if (foe == null && at.x < 62f)
                player.transform.position += Vector3.right * 2f * Time.deltaTime;
            Host.Step();
            // Counts active bullets only, since GetComponentsInChildren skips inactive ones. A
            // rise over the last step means a new shot.
            int shots = UIManager.enemySpawnPool.GetComponentsInChildren<EnemyBullet>().Length;
            if (shots > bullets) Console.WriteLine(Clock() + "a bullet leaves the enemy's muzzle");
            bullets = shots;
            if (player.DataHp != hp)
                Console.WriteLine(Clock() + "player hp " + hp + " -> " + player.DataHp + " (" + (player.curDebuffType != debuff ? "the shield" : striking ? "the lightning" : "a bullet") + ")");
            debuff = player.curDebuffType;
            hp = player.DataHp;
            // Find returns only active objects, so this is null while no Lighting is active.
            GameObject strike = GameObject.Find("Lighting");
            if ((strike != null) != lightning) Console.WriteLine(Clock() + (strike != null ? "lightning charges over the player" : "lightning ends"));
            lightning = strike != null;
            foreach (Transform enemy in UIManager.enemySpawnPool.transform)
            {
                if (enemy.GetComponent<EnemyLeftOrRightFind>() == null) continue;
                string state = EnemyState(enemy);
                // An enemy's first state is only recorded; later changes are printed.
                if (states.TryGetValue(enemy, out string was) && was != state) Console.WriteLine(Clock() + "enemy at x " + enemy.position.x.ToString("F1") + ": " + was + " -> " + state);
                states[enemy] = state;
            }
            if (strike != null && strike.transform.Find("Strike").gameObject.activeSelf != striking)
                Console.WriteLine(Clock() + "lightning strikes at x " + strike.transform.position.x.ToString("F1"));
            striking = strike != null && strike.transform.Find("Strike").gameObject.activeSelf;
            var dd = UIManager.enemySpawnPool.transform.Cast<Transform>().FirstOrDefault(t => t.GetComponent<EnemySpeicalAI>() != null && t.GetComponent<EnemySpeicalAI>().enemySpeicalAI == Enemy_Speical_AI.Enemy_SpeicalAI_InTheAir);
            // Reports at 1 s, then every 1.5 s: 1, 2.5, 4, ...
            if (Time.time < nextReport) continue;
            nextReport += 1.5f;
            Console.WriteLine(Clock() + "player x " + player.transform.position.x.ToString("F1") + " hp " + player.DataHp);
            foreach (Transform enemy in UIManager.enemySpawnPool.transform)
                if (enemy.gameObject.activeSelf && enemy.GetComponent<EnemyFlyFollow>() != null)
                    Console.WriteLine("          " + enemy.name + " at " + enemy.position + " " + EnemyState(enemy));
            Console.WriteLine("          lift platforms " + string.Join(" ", map.needDestroySceneObjects.Select(l => l.name + l.transform.Find("Platform").position)));
        }
        Console.WriteLine(Clock() + "level ends: player at x " + player.transform.position.x.ToString("F1") + ", hp " + player.DataHp);
    }

    static string EnemyState(Transform enemy)
    {
        EnemyFlyFollow fly = enemy.GetComponent<EnemyFlyFollow>();
        if (fly != null) return fly.enemyAI + (enemy.GetComponent<EnemyAIData>().isDead ? " dead" : " hp " + enemy.GetComponent<EnemyAIData>().DataHp);
        EnemyLeftOrRightFind ground = enemy.GetComponent<EnemyLeftOrRightFind>();
        if (ground == null) return "";
        EnemySpeicalAI special = enemy.GetComponent<EnemySpeicalAI>();
        // Expects a ground enemy to have EnemySpeicalAI, a first skinned renderer and a shield, as
        // the Enemy2 prefab does.
        return special.enemySpeicalAI.ToString().Replace("Enemy_SpeicalAI_", "") + (ground.m_EnemyAIData.skinnedMeshRenderers[0].enabled ? " shown" : " hidden")
            + (ground.enabled ? ", AI on" : ", AI off") + (ground.enemyShield.activeSelf ? ", shield on" : "");
    }

    static void PlayMiniGame()
    {
        Start(1, MiniGameScene.Load);
        MiniGame1Manager manager = MiniGame1Manager.Instance;
        MiniGame1UIManager clock = MiniGame1UIManager.Instance;
        manager.StartChallenge();
        Console.WriteLine(Clock() + "challenge starts: " + clock.challengeTime + " s");
        HashSet<Transform> seen = new HashSet<Transform>();
        float nextTap = 0, nextReport = 5;
        // Stops at 60 s, or once the challenge is finished and the clock reads exactly 0.
        while (Time.time < 60f && !(manager.challengeFinished && clock.challengeTime == 0))
        {
            // Enemies are found by the Enemy layer; one that leaves it during a step is reported
            // as killed.
            List<Transform> enemies = UIManager.enemySpawnPool.transform.Cast<Transform>().Where(t => t.gameObject.layer == LayerMask.NameToLayer("Enemy")).ToList();
            foreach (Transform t in enemies.Where(t => seen.Add(t)))
                Console.WriteLine(Clock() + "spawned " + t.name + " at " + t.position);
            // Aims at an enemy roughly in view (|x| < 8, -1 < y < 7) and taps half a unit above
            // it, at most every 1.2 s.
            Transform aim = enemies.FirstOrDefault(t => Mathf.Abs(t.position.x) < 8f && t.position.y > -1f && t.position.y < 7f);
            if (aim != null && Time.time >= nextTap)
            {
                nextTap = Time.time + 1.2f;
                Input.Tap(SceneKit.ScreenPoint(aim.position + Vector3.up * 0.5f));
            }
            // Values before the step, compared after it to report what the step changed.
            int score = manager.score, cards = clock.extraEquipmentCardCount;
            float left = clock.challengeTime, slow = manager.player.slowDownTime, frozen = clock.challengeFreezeTime;
            Host.Step();
            foreach (Transform t in enemies.Where(t => t.gameObject.layer != LayerMask.NameToLayer("Enemy")))
                Console.WriteLine(Clock() + "killed " + t.name);
            if (manager.score != score) Console.WriteLine(Clock() + "  score +" + (manager.score - score) + " = " + manager.score);
            if (clock.extraEquipmentCardCount != cards) Console.WriteLine(Clock() + "  reward: one more card (" + clock.extraEquipmentCardCount + ")");
            if (clock.challengeFreezeTime > frozen) Console.WriteLine(Clock() + "  reward: time frozen 3 s");
            // A normal step takes only deltaTime off the clock, so a drop of over 1 s means a
            // punishment.
            if (left - clock.challengeTime > 1f) Console.WriteLine(Clock() + "  punishment: 3 s off the clock, " + clock.challengeTime.ToString("F1") + " s left");
            if (manager.player.slowDownTime > slow) Console.WriteLine(Clock() + "  punishment: attacks slowed for 5 s");
            if (Time.time < nextReport) continue;
            nextReport += 5;
            Console.WriteLine(Clock() + "time left " + clock.challengeTime.ToString("F1") + " s, score " + manager.score);
        }
        Host.Run(1f);
        Console.WriteLine(Clock() + "challenge finished: score " + manager.score + ", extra cards " + clock.extraEquipmentCardCount);
    }
}
