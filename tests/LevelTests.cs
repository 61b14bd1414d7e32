/*
 * Builds the level scene through Play.Level and checks what the map makes from its placeholders.
 * This includes road pieces, escape and boss triggers, the boss camera point, enemies with their
 * positions and stats, lifts and their paths, lightning settings and breakable objects. A callback
 * given to Play.Level changes level settings before the build. A bare enemy placeholder shows what
 * happens when the parts an enemy needs are absent.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void A_level_builds_its_map_from_the_placeholders()
    {
        Play.Level();
        MapManager map = LevelScene.map;
        Assert.True(LevelManager.gameIsBegin);
        Assert.Equal("road", map.roadRoot.Find("road_3").GetChild(0).name);
        Assert.Equal("Wall", map.roadRoot.Find("road").GetChild(0).tag);
        Assert.NotNull(map.escape);
        Assert.NotNull(map.bossSpawnTrigger);
        Assert.Equal(new Vector3(66, 3, -10), map.bossCameraPos.position);
        Assert.Equal(0, map.transform.Find("senlinRoot/Ground").childCount);
        Assert.Equal(0, map.transform.Find("senlinRoot/Ground").GetComponent<MeshRenderer>().lightmapIndex);

        Transform flyer = Play.Flyer();
        Assert.Equal(new Vector3(12, 2.5f, 0), flyer.position);
        Assert.Equal(Enemy_AIR_AI.air_ai_patrol, flyer.GetComponent<EnemyFlyFollow>().enemyAI);
        Assert.Equal(60, flyer.GetComponent<EnemyAIData>().DataHp);
        Assert.Equal(14, flyer.GetComponent<EnemyAIData>().DataAttack);
        // Only the flyer is registered in the level's enemy list at this point.
        Assert.Equal(new[] { flyer.GetComponent<EnemyAIData>() }, LevelManager.Instance.enemies);
        Assert.Equal(20f, Play.Ground(Enemy_Speical_AI.Enemy_SpeicalAI_Normal).position.x);
        Assert.Equal(26f, Play.Ground(Enemy_Speical_AI.Enemy_SpeicalAI_Trigger).position.x);
        Assert.Equal(5f, Play.Ground(Enemy_Speical_AI.Enemy_SpeicalAI_InTheAir).position.y);
        Assert.True(Play.Ground(Enemy_Speical_AI.Enemy_SpeicalAI_Patrol2).GetComponent<EnemyLeftOrRightFind>().enemyShield.activeSelf);

        Assert.Equal(3, map.LiftCount);
        // Each lift gets its own named path.
        Assert.Equal(new[] { "liftpath1", "liftpath2", "liftpath3" }, iTweenPath.paths.Keys.OrderBy(k => k));
        Assert.Equal(3, map.needDestroySceneObjects.Count);
        Assert.Single(map.specialLifts);
        LightingMaker maker = map.GetComponentInChildren<LightingMaker>();
        Assert.Equal(6f, maker.data.triggerEnterDistance);
        Assert.Equal(15, maker.data.damage);

        var breakables = map.GetComponentsInChildren<Transform>().Where(t => t.name == "BreakableSceneObject").ToList();
        // Eight breakable placeholders exist and six of them receive a variant, drawn from
        // variants 1 to 3 for the default map.
        Assert.Equal(8, breakables.Count);
        var built = breakables.Where(t => t.childCount > 0).Select(t => t.GetChild(0).name).ToList();
        Assert.Equal(6, built.Count);
        Assert.All(built, name => Assert.Contains(name, new[] { "BreakableSceneObject1", "BreakableSceneObject2", "BreakableSceneObject3" }));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void Breakables_take_the_variants_of_the_maps_tier()
    {
        // Map id 9 selects variants 4 and 5 instead.
        Play.Level(() => LevelManager.Instance.stMap.id = 9);
        var built = LevelScene.map.GetComponentsInChildren<Transform>().Where(t => t.name == "BreakableSceneObject" && t.childCount > 0).Select(t => t.GetChild(0).name).ToList();
        Assert.Equal(6, built.Count);
        Assert.All(built, name => Assert.Contains(name, new[] { "BreakableSceneObject4", "BreakableSceneObject5" }));
    }

    [Fact]
    public void An_enemy_placeholder_without_its_AI_parts_throws()
    {
        // A fixed seed makes random choices during the build repeatable.
        UnityEngine.Random.InitState(7);
        LevelScene.Load();
        MapManager map = LevelScene.map;
        // This placeholder has none of the enemy components, so building the scene fails with an
        // index error.
        new GameObject("Enemy2").transform.parent = map.transform.Find("EnemyRoot");
        map.InitSceneObjects();
        Assert.Throws<IndexOutOfRangeException>(() => map.BuildScene());
    }
}
