using UnityEngine;
using static SceneKit;

/// <summary>
/// The mini-game 1 scene as the engine would load it: camera, UI, pools with the ten enemy
/// prefabs, platforms with ledges, the touch plane, the player and MiniGame1Manager.
/// </summary>
public static class MiniGameScene
{
    /// <summary>
    /// Six spawn points, made into Lane1 to Lane6 in this order. Ground lanes sit at y 0.1, just
    /// over the ground top at y 0. The x ±6 lanes at y 2.6 lie over the ledges, whose tops are at y
    /// 2.5 and span x -7 to -1 and 1 to 7.
    /// </summary>
    public static readonly Vector3[] lanes =
    {
        new Vector3(-5, 0.1f), new Vector3(5, 0.1f), new Vector3(-6, 2.6f), new Vector3(6, 2.6f), new Vector3(-7, 5.5f), new Vector3(0, 0.1f),
    };

    public static void Load()
    {
        Host.ClearScene();
        Host.Load(Build);
    }

    static void Build()
    {
        Node("Main Camera", null, 0, 3, -10).On(tag: "MainCamera").AddComponent<Camera>();
        GameObject uiRoot = Node("UI Root");
        GameObject ui = Node("UIManager");
        SpawnPool enemyPool = Pool("EnemySpawnPool", ui), playerPool = Pool("PlayerSpawnPool", ui);
        SpawnPool fontPool = Pool("UIFontPool", uiRoot), uiPool = Pool("UIPool", uiRoot);
        ui.AddComponent<UIManager>().Set("m_EnemySpawnPool", enemyPool).Set("m_PlayerSpawnPool", playerPool)
            .Set("m_UIFontPool", fontPool).Set("m_UIPool", uiPool);
        MiniGame1UIManager clock = Node("MiniGame1UIManager", uiRoot).AddComponent<MiniGame1UIManager>();
        // Overrides the 60 s default.
        clock.challengeTime = 30f;
        // Each name is both the node's name and a private field of MiniGame1UIManager, set by that
        // name.
        foreach (string feedback in new[] { "extraCard", "timeMinus", "aim" })
        {
            GameObject go = Node(feedback, uiRoot);
            go.AddComponent<UISprite>();
            clock.Set(feedback, go);
        }

        // Centred at y 3, the 40 x 20 plane covers x -20 to 20 and y -7 to 13. It is on the Base
        // layer that touchLayer selects below.
        Box(Node("TouchPlane", null, 0, 3).On("Base"), Vector3.zero, new Vector3(40, 20, 0.1f), true);
        Platform("Ground", 0, 0, 12);
        Platform("LeftLedge", -4, 2.5f, 6);
        Platform("RightLedge", 4, 2.5f, 6);

        GameObject player = Node("Player", null, 0, 0, -1);
        player.AddComponent<Animator>().AddClip("attack", 0.2f);
        MiniGame1PlayerController controller = player.AddComponent<MiniGame1PlayerController>();
        controller.enemyLayer = Mask("Enemy");

        GameObject spawnRoot = Node("SpawnPoints");
        MiniGame1Manager manager = Node("MiniGame1Manager").AddComponent<MiniGame1Manager>();
        manager.touchLayer = Mask("Base");
        manager.player = controller;
        manager.enemySpawnPos = new Transform[lanes.Length];
        for (int i = 0; i < lanes.Length; i++) manager.enemySpawnPos[i] = Node("Lane" + (i + 1), spawnRoot, lanes[i].x, lanes[i].y).transform;

        for (int i = 1; i <= 10; i++)
        {
            // A copy per pass: the lambdas run later, and capturing i itself would give them all
            // its final value, 11.
            int n = i;
            // Enemies 6 and 7 fly; the rest walk.
            enemyPool.Prefab("MiniGame1_Enemy" + n, () => n == 6 || n == 7 ? AirEnemy(n) : GroundEnemy(n));
        }
        uiPool.Prefab("MiniGameEnemyTag", () => { GameObject go = Blank("MiniGameEnemyTag"); go.AddComponent<MiniGameEnemyTag>(); return go; });
        uiPool.Prefab("Effect_Freeze", () => Blank("Effect_Freeze"));
        playerPool.Prefab("Effect_Slow", () => Blank("Effect_Slow"));
    }

    static void Platform(string name, float x, float y, float width)
    {
        Box(Node(name, null, x, y).On("Terrain"), new Vector3(0, -0.25f, 0), new Vector3(width, 0.5f, 2));
    }

    /// <summary>2 and 9 reward, 4 and 10 punish, the others give their score.</summary>
    static GameObject GroundEnemy(int n)
    {
        GameObject go = EnemyBody("MiniGame1_Enemy" + n);
        MiniGame1EnemyGroundAI ai = go.AddComponent<MiniGame1EnemyGroundAI>();
        ai.animator = go.GetComponent<Animator>();
        ai.tempSpeed = 0.03f;
        // Ten times the index, e.g. 50 for enemy 5. Air enemies give a flat 50.
        ai.score = 10 * n;
        ai.isReward = n == 2 || n == 9;
        ai.isPunish = n == 4 || n == 10;
        ai.tipPos = Node("TipPos", go, 0, 1.3f).transform;
        return go;
    }

    /// <summary>7 rewards, 6 gives its score.</summary>
    static GameObject AirEnemy(int n)
    {
        GameObject go = EnemyBody("MiniGame1_Enemy" + n);
        MiniGame1EnemyAirAI ai = go.AddComponent<MiniGame1EnemyAirAI>();
        ai.animator = go.GetComponent<Animator>();
        ai.tempSpeed = 0.02f;
        ai.score = 50;
        ai.isReward = n == 7;
        ai.tipPos = Node("TipPos", go, 0, 1.3f).transform;
        return go;
    }
}
