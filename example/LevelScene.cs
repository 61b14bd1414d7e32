using UnityEngine;
using static SceneKit;

/// <summary>
/// The level scene as the engine would load it: cameras, UI, pools and their prefabs, the player,
/// LevelManager and a map of placeholders that MapManager builds. Art is blank placeholders.
/// </summary>
public static class LevelScene
{
    public static GameObject player;
    public static MapManager map;

    /// <summary>
    /// Clears the scene first, so loading this scene after another starts from an empty scene.
    /// </summary>
    public static void Load()
    {
        Host.ClearScene();
        Host.Load(Build);
    }

    static void Build()
    {
        // Collisions between the Player and Enemy layers are ignored, so the player and enemies
        // overlap rather than push each other.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemy"));
        // The MainCamera tag is what Camera.main looks up.
        Node("Main Camera", null, 0, 2, -10).On(tag: "MainCamera").AddComponent<Camera>();
        GameObject uiRoot = Node("UI Root");
        Node("2DCamera", uiRoot).AddComponent<Camera>();

        GameObject ui = Node("UIManager");
        SpawnPool enemyPool = Pool("EnemySpawnPool", ui), playerPool = Pool("PlayerSpawnPool", ui);
        SpawnPool fontPool = Pool("UIFontPool", uiRoot), uiPool = Pool("UIPool", uiRoot);
        // The field names are passed as strings and must match UIManager's fields; renaming one
        // there is not caught when compiling.
        ui.AddComponent<UIManager>().Set("m_EnemySpawnPool", enemyPool).Set("m_PlayerSpawnPool", playerPool)
            .Set("m_UIFontPool", fontPool).Set("m_UIPool", uiPool);
        UIManager.playerInfo.characterid = 1;
        Node("FontCreate", uiRoot).AddComponent<FontCreate>().Set("m_ComboSprite", Node("ComboSprite", uiRoot, 300, 200));
        Node("MainGameUIManager", uiRoot).AddComponent<MainGameUIManager>();
        SceneCamera sceneCamera = Node("SceneCamera", null, 0, 3, -12).AddComponent<SceneCamera>();

        player = Node("Player", null, 0, 0.1f).On("Player", "Player");
        // Centred 0.9 up and 1.8 tall, the box spans y 0 to 1.8. With the player at y 0.1, that
        // keeps its feet just above the road tops at y 0.
        Box(player, new Vector3(0, 0.9f, 0), new Vector3(0.8f, 1.8f, 1f));
        player.AddComponent<Rigidbody>();
        player.AddComponent<Animator>().AddClip("hurt", 0.3f);
        player.AddComponent<PlayerController>().defense = 1;

        map = BuildMap();
        LevelManager level = Node("LevelManager").AddComponent<LevelManager>();
        level.MCurrentLevel = 25;
        level.stMap = new STMap { id = 1, enemyAttack = new[] { 14 }, enemyHp = new[] { 60 } };
        level.sceneManager = map;
        level.sceneCamera = sceneCamera;

        EnemyPrefabs(enemyPool);
        FontPrefabs(playerPool, fontPool);
        SceneObjectPrefabs();
    }

    static MapManager BuildMap()
    {
        // The road, lift, lightning and breakable nodes share name stems with the resources in
        // SceneObjectPrefabs. Program reads each road or breakable node's first child back as what
        // it received.
        GameObject root = Node("Map", Node("Level"));
        Node("StartPoint", root);
        GameObject common = Node("CommonRoot", root);
        // The left wall carries FollowingWall. The right one stays at x 70, the far end of the
        // level.
        GameObject leftWall = Node("LeftAirWall", common, -6).On("Wall");
        leftWall.AddComponent<FollowingWall>();
        // Centred 5 up and 20 tall, each wall's box spans y -5 to 15 and is 4 deep.
        Box(leftWall, new Vector3(0, 5, 0), new Vector3(1, 20, 4));
        Box(Node("RightAirWall", common, 70).On("Wall"), new Vector3(0, 5, 0), new Vector3(1, 20, 4));
        GameObject senlin = Node("senlinRoot", root);
        MeshRenderer ground = Node("Ground", senlin).On(tag: TagConst.SceneObject_Pass).AddComponent<MeshRenderer>();
        LightmapBuilder lightmaps = root.AddComponent<LightmapBuilder>();
        lightmaps.renderers = new Renderer[] { ground };
        lightmaps.lightmapIndexes = new[] { 0 };

        GameObject roads = Node("RoadRoot", root);
        // Six roads at x 0, 10, ..., 50. With the 10-wide road box, road_i covers x i*10 - 5 to
        // i*10 + 5, so together they cover x -5 to 55.
        for (int i = 0; i < 6; i++) Node("road_" + i, roads, i * 10);
        // A seventh road at x 60 is tagged Wall, unlike road_0 to road_5.
        Node("road", roads, 60).On(tag: "Wall");
        // Terminal at 64 and BossSpawn at 66 lie past x 62, where Program stops walking the
        // player, and before the right wall at 70.
        Node("Terminal", roads, 64);
        Node("BossSpawn", roads, 66);
        Node("LightingMaker-6-15", roads, 42).On(tag: TagConst.SceneObjectScriptable);
        Node("Lift_Horizontal-6-2", roads, 48, 1.5f).On(tag: TagConst.SceneObjectScriptable);
        Node("Lift_Vertical-4-2", roads, 54, 2f).On(tag: TagConst.SceneObjectScriptable);
        Node("Lift_L-3", roads, 58, 1f).On(tag: TagConst.SceneObjectScriptable);

        // The boss camera point sits at x 66, the same x as BossSpawn.
        Node("CameraPos", Node("BossRoot", root), 66, 3, -10);
        GameObject enemies = Node("EnemyRoot", root);
        Node("Enemy1_0_0", enemies, 12, 2.5f);
        Node("Enemy2_0_0", enemies, 20);
        Node("Enemy2_1_0", enemies, 26);
        Node("Enemy2_2_0", enemies, 32);
        Node("Enemy2_4_0", enemies, 38);
        GameObject breakables = Node("ObjectRoot", root);
        // Eight breakables at 3 + i * 7: x 3, 10, 17, ..., 52.
        for (int i = 0; i < 8; i++) Node("BreakableSceneObject", breakables, 3 + i * 7);
        // Added after every node above exists.
        return root.AddComponent<MapManager>();
    }

    static void EnemyPrefabs(SpawnPool pool)
    {
        pool.Prefab("Enemy1", () =>
        {
            GameObject go = Enemy("Enemy1");
            Transform muzzle = Node("Muzzle", go, 0.3f, 0.5f).transform;
            Animator animator = go.GetComponent<Animator>();
            // Events fire at 0.3 s and 0.55 s, both inside the 0.6 s clip.
            animator.AddClip("attack", 0.6f, (0.3f, "AttackCallBack"), (0.55f, "AttackFinishCallBack"));
            // The bullet name must match the EnemyBullet prefab registered in this pool below.
            go.AddComponent<EnemyShoot>().Set("m_Speed", 6f).Set("m_Muzzle", muzzle).Set("m_Bullet", "EnemyBullet");
            EnemyAIData data = go.GetComponent<EnemyAIData>();
            data.attackDistance = 3f;
            data.attackSpeed = 1.5f;
            go.AddComponent<EnemySpeicalAI>();
            go.AddComponent<EnemyFlyFollow>().height = 1f;
            return go;
        });
        pool.Prefab("Enemy2", () =>
        {
            GameObject go = Enemy("Enemy2");
            // Build replaces the whole GameData, so these stats take the place of EnemyAIData's
            // all-zero default.
            go.GetComponent<EnemyAIData>().Build(new GameDataEnemy(15, 0, 40, 0, 0));
            GameObject shield = Node("Shield", Node("Body", go));
            Box(shield, new Vector3(0, 0.5f, 0), new Vector3(1.4f, 1.2f, 1.2f), true);
            shield.AddComponent<EnemyShield>();
            Box(Node("DodgeTrigger", go), new Vector3(0, 0.5f, 0), new Vector3(3f, 1f, 1f), true);
            // Find looks only at direct children and returns the first match, here the
            // DodgeTrigger made just above.
            go.transform.Find("DodgeTrigger").gameObject.AddComponent<EnemyDodgeTrigger>()
                .Set("enemyControll", go.GetComponent<EnemyControll>()).Set("jumpForce", 5f);
            go.GetComponent<Animator>().AddClip("jump", 0.5f);
            go.AddComponent<EnemyLeftOrRightFind>().enemyShield = shield;
            go.AddComponent<EnemySpeicalAI>();
            return go;
        });
        pool.Prefab("EnemyBullet", () =>
        {
            GameObject go = Blank("EnemyBullet").On("Effects");
            Box(go, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), true);
            go.AddComponent<EnemyBullet>();
            return go;
        });
        // Each foreach pass has its own effect variable, so each lambda builds the effect of its
        // own name.
        foreach (string effect in new[] { "Effect_EnemyDeath1", "Effect_EnemySpawn" })
            pool.Prefab(effect, () => Blank(effect).On("Effects"));
        pool.Prefab("ADChest", () =>
        {
            GameObject go = Blank("ADChest");
            go.AddComponent<Animator>();
            go.AddComponent<ADChest>();
            return go;
        });
    }

    /// <summary>What both kinds of enemy have: body, physics, animator, raycasts and data.</summary>
    static GameObject Enemy(string name)
    {
        GameObject go = EnemyBody(name);
        Animator animator = go.GetComponent<Animator>();
        animator.AddClip("hurt1", 0.2f);
        animator.AddClip("hurt2", 0.2f);
        // EnemyAIData is added here, so the prefab builders above can GetComponent it.
        EnemyAIData data = go.AddComponent<EnemyAIData>();
        // One renderer gives the hurt and death blinks something to toggle. Program reads entry 0
        // to tell shown from hidden.
        data.skinnedMeshRenderers = new[] { Node("Model", go).AddComponent<SkinnedMeshRenderer>() };
        return go;
    }

    static void FontPrefabs(SpawnPool playerPool, SpawnPool fontPool)
    {
        playerPool.Prefab("DamageLabel", () => { GameObject go = Blank("DamageLabel"); go.AddComponent<MeshText>(); return go; });
        playerPool.Prefab("TemporaryBuff", () => { GameObject go = Blank("TemporaryBuff"); go.AddComponent<MeshText>(); return go; });
        playerPool.Prefab("Pig1AttackHurtEffect", () => Blank("Pig1AttackHurtEffect"));
        fontPool.Prefab("FontNormalShow", () =>
        {
            GameObject go = Blank("FontNormalShow");
            go.AddComponent<UIWidget>();
            go.AddComponent<FontShow>().width = 30;
            return go;
        });
        fontPool.Prefab("MissSprite", () => { GameObject go = Blank("MissSprite"); go.AddComponent<UISprite>(); go.AddComponent<FontShow>(); return go; });
        foreach (string sprite in new[] { "HurtSprite", "SpriteCombo", "CriticalFont" })
            fontPool.Prefab(sprite, () => { GameObject go = Blank(sprite); go.AddComponent<UISprite>(); return go; });
    }

    static void SceneObjectPrefabs()
    {
        // Centred 0.5 down and 1 tall, the road box has its top at y 0. At 10 wide, it matches the
        // 10 spacing of the road nodes.
        Resource("New/SceneObject/road", () => { GameObject go = Blank("road").On("Terrain"); Box(go, new Vector3(0, -0.5f, 0), new Vector3(10, 1, 3)); return go; });
        Resource("New/SceneObject/Terminal", () => { GameObject go = Blank("Terminal"); go.AddComponent<TerminalTrigger>(); return go; });
        Resource("New/SceneObject/BossSpawn", () => { GameObject go = Blank("BossSpawn"); go.AddComponent<BossSpawnTrigger>(); return go; });
        // Nine variants, BreakableSceneObject1 to 9. Program prints which one each breakable node
        // got.
        for (int i = 1; i <= 9; i++)
        {
            // Declared in the loop body, name is fresh on each pass, so each lambda keeps its own.
            string name = "BreakableSceneObject" + i;
            // A unit box centred 0.5 up spans y 0 to 1, resting on the road top.
            Resource("New/SceneObject/" + name, () => { GameObject go = Blank(name).On("SceneObject"); Box(go, new Vector3(0, 0.5f, 0), Vector3.one); return go; });
        }
        Resource("New/SceneObject/Lift_Horizontal", () => Lift<Lift_Horizontal>("Lift_Horizontal", true));
        Resource("New/SceneObject/Lift_Vertical", () => Lift<Lift_Vertical>("Lift_Vertical", true));
        Resource("New/SceneObject/Lift_L", () =>
        {
            // Lift_L gets no Line child; only the horizontal and vertical lifts do.
            GameObject go = Lift<Lift_L>("Lift_L", false);
            // The path goes up 3, then right 3: (0,0,0) to (0,3,0) to (3,3,0).
            go.GetComponent<iTweenPath>().nodes = new System.Collections.Generic.List<Vector3> { Vector3.zero, new Vector3(0, 3, 0), new Vector3(3, 3, 0) };
            return go;
        });
        Resource("New/SceneObject/LightingMaker", () =>
        {
            GameObject go = Blank("LightingMaker");
            GameObject warning = Node("Warning", go);
            warning.SetActive(false);
            go.AddComponent<LightingMaker>().Set("lighting", warning);
            return go;
        });
        Resource("New/SceneObject/Lighting", () =>
        {
            GameObject go = Blank("Lighting").On("Effects");
            GameObject charging = Node("Charging", go), strike = Node("Strike", go);
            // Charging, Strike and the collider all start off. Program treats Strike turning
            // active as the moment of a strike.
            charging.SetActive(false);
            strike.SetActive(false);
            // Centred 2.3 down and 4 tall, the box spans y -4.3 to -0.3 under the Lighting object.
            BoxCollider box = Box(go, new Vector3(0, -2.3f, 0), new Vector3(1, 4, 1), true);
            box.enabled = false;
            go.AddComponent<Lighting>().Set("charging", charging).Set("lighting", strike).Set("curCollider", box);
            return go;
        });
    }

    /// <summary>
    /// Builds a Terrain-layer Platform child with a 2 x 0.3 x 2 box and an iTweenPath, and wires
    /// both into T. With line set, a Line child with a MeshFilter is also handed to the lift.
    /// </summary>
    static GameObject Lift<T>(string name, bool line) where T : SceneObjectScriptableBase
    {
        GameObject go = Blank(name);
        GameObject platform = Node("Platform", go).On("Terrain");
        BoxCollider box = Box(platform, Vector3.zero, new Vector3(2, 0.3f, 2));
        iTweenPath path = go.AddComponent<iTweenPath>();
        T lift = go.AddComponent<T>();
        lift.Set("tweenPath", path).Set("platform", platform).Set("curCollider", box);
        if (line)
        {
            GameObject track = Node("Line", go);
            track.AddComponent<MeshFilter>();
            lift.Set("Line", track.transform);
        }
        return go;
    }
}
