/*
 * Runs a flying enemy through a simulated level. The Play helpers build the level and place the
 * player, and Host advances frames or simulated seconds. Each test then checks shooting, damage
 * numbers, death, pool reuse, AI state changes by distance, force-moving cleanup or the
 * bookkeeping a death does in battle triggers. The enemy starts at x 12 with 60 hp and attack 14,
 * and several expected numbers depend on these values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlyingEnemyTests
{
    static EnemyFlyFollow Flyer() { return Play.Flyer().GetComponent<EnemyFlyFollow>(); }

    static void Strike(EnemyFlyFollow enemy, int damage, int critical)
    {
        // The current player is passed as the attacker of every strike.
        enemy.TakeDamage(PlayerController.curPlayer.gameObject, damage, DAMAGE_TYPE_ENUM.damage_type_normal, critical);
    }

    [Fact]
    public void The_enemy_shoots_the_approaching_player_and_dies_of_the_players_hits()
    {
        Play.Level();
        EnemyFlyFollow enemy = Flyer();
        EnemyAIData data = enemy.GetComponent<EnemyAIData>();
        Play.PlayerAt(13f);
        // With the flyer at x 12 and the player at x 13, the test waits up to 10 simulated seconds
        // for a bullet to land.
        Assert.True(Play.Until(() => PlayerController.curPlayer.DataHp < 100, 10f));
        // The loss is the enemy's attack of 14 run through GetRealAttack with 1.
        Assert.Equal(100 - GeneralFunction.GetRealAttack(14, 1), PlayerController.curPlayer.DataHp);
        // The first pooled transform carrying EnemyBullet has been returned to the pool after the
        // hit.
        Assert.False(UIManager.enemySpawnPool.IsSpawned(UIManager.enemySpawnPool.transform.Cast<Transform>().First(t => t.GetComponent<EnemyBullet>() != null)));

        while (data.DataHp > 0) Strike(enemy, 20, 0);
        Assert.True(data.isDead);
        Assert.Empty(LevelManager.Instance.enemies);
        // A dead enemy moves to the Object layer and leaves the level's enemy list. It is then
        // despawned within 3 seconds with its death sound and effect.
        Assert.Equal(LayerMask.NameToLayer("Object"), enemy.gameObject.layer);
        Assert.True(Play.Until(() => !UIManager.enemySpawnPool.IsSpawned(enemy.transform), 3f));
        Assert.Equal("enemy_dead", GameAudioManager.lastClip);
        Assert.Contains(Play.Spawned(UIManager.enemySpawnPool), t => t.name == "Effect_EnemyDeath1");

        Transform again = UIManager.enemySpawnPool.Spawn("Enemy1", new Vector3(20, 2, 0), Quaternion.identity);
        // The pool hands back the same transform, so the reset below must undo everything the
        // death changed.
        Assert.Same(enemy.transform, again);
        // Init restores full hp, clears the dead flag and puts the enemy back on the Enemy layer.
        again.GetComponent<EnemySpeicalAI>().Init(Enemy_Speical_AI.Enemy_SpeicalAI_Patrol1, Enemy_Speical_AI_Type.Enemy_SpeicalAI_None);
        Assert.False(data.isDead);
        Assert.Equal(60, data.DataHp);
        Assert.Equal(LayerMask.NameToLayer("Enemy"), enemy.gameObject.layer);
        // The enemy now sits at x 20, so a player at x 18 is close enough to be shot again.
        Play.PlayerAt(18f);
        int hp = PlayerController.curPlayer.DataHp;
        Assert.True(Play.Until(() => PlayerController.curPlayer.DataHp < hp, 5f));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void A_hit_shows_its_number_counts_the_combo_shakes_the_camera_and_hurts()
    {
        Play.Level();
        EnemyFlyFollow enemy = Flyer();
        Vector3 camera = LevelManager.Instance.sceneCamera.transform.localPosition;
        Strike(enemy, 10, 0);
        int hp = enemy.GetComponent<EnemyAIData>().DataHp;
        // A 10-point hit leaves 49 to 52 hp, so the dealt damage ranges from 8 to 11.
        Assert.InRange(hp, 60 - 11, 60 - 8);
        MeshText label = Play.Spawned(UIManager.playerSpawnPool).Single(t => t.name == "DamageLabel").GetComponent<MeshText>();
        // The label shows the damage actually dealt, not the requested 10.
        Assert.Equal((60 - hp).ToString(), label.text);
        Assert.Equal("Combo x1", MainGameUIManager.Instance.target3Text);
        Assert.Equal("enemy_hurt", GameAudioManager.lastClip);
        Assert.Contains(Play.Spawned(UIManager.playerSpawnPool), t => t.name == "Pig1AttackHurtEffect");
        // One frame after the hit the camera is offset and the first renderer is hidden; 0.3
        // seconds later both are restored.
        Host.Step();
        Assert.NotEqual(camera, LevelManager.Instance.sceneCamera.transform.localPosition);
        Assert.False(enemy.GetComponent<EnemyAIData>().skinnedMeshRenderers[0].enabled);
        Host.Run(0.3f);
        Assert.Equal(camera, LevelManager.Instance.sceneCamera.transform.localPosition);
        Assert.True(enemy.GetComponent<EnemyAIData>().skinnedMeshRenderers[0].enabled);
    }

    [Fact]
    public void A_critical_hit_doubles_and_a_dead_enemy_takes_no_damage()
    {
        Play.Level();
        EnemyFlyFollow enemy = Flyer();
        EnemyAIData data = enemy.GetComponent<EnemyAIData>();
        Strike(enemy, 10, 100);
        // With critical chance 100 the damage is 16 to 22, double the normal 8 to 11 range, and
        // the label turns red.
        Assert.InRange(60 - data.DataHp, 16, 22);
        Assert.Equal(new Color(1f, 0.2f, 0.2f), Play.Spawned(UIManager.playerSpawnPool).Single(t => t.name == "DamageLabel").GetComponent<MeshText>().color);
        // After OnWrap, further strikes leave hp unchanged.
        enemy.OnWrap();
        int hp = data.DataHp;
        Strike(enemy, 10, 0);
        Assert.Equal(hp, data.DataHp);
    }

    [Fact]
    public void Out_of_attack_range_an_untyped_enemy_patrols_and_a_typed_one_chases_to_its_warning_range()
    {
        Play.Level();
        EnemyFlyFollow enemy = Flyer();
        EnemySpeicalAI special = enemy.GetComponent<EnemySpeicalAI>();
        // The player is 3.5 units left of the enemy and 1 unit below it.
        Play.PlayerAt(enemy.transform.position.x - 3.5f, enemy.transform.position.y - 1f);
        enemy.enemyAI = Enemy_AIR_AI.air_ai_attack;
        Host.Step();
        // Without a special type, the enemy leaves attack for patrol at this distance after one
        // frame.
        Assert.Equal(Enemy_AIR_AI.air_ai_patrol, enemy.enemyAI);

        special.enemySpeicalAIType = Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1;
        enemy.enemyAI = Enemy_AIR_AI.air_ai_attack;
        Host.Step();
        // AIType1 keeps attacking at the same spot, and at 6 units away it drops to idle.
        Assert.Equal(Enemy_AIR_AI.air_ai_attack, enemy.enemyAI);
        Play.PlayerAt(enemy.transform.position.x - 6f);
        Host.Step();
        Assert.Equal(Enemy_AIR_AI.air_ai_idle, enemy.enemyAI);
    }

    [Fact]
    public void A_type1_chaser_less_than_half_a_unit_over_the_player_rises()
    {
        Play.Level();
        EnemyFlyFollow enemy = Flyer();
        enemy.enemyType = Enemy_Type.enemy_type2;
        enemy.GetComponent<EnemySpeicalAI>().enemySpeicalAIType = Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1;
        // The enemy is only 0.3 above the player, under the half-unit margin, so in the target
        // state it climbs within 0.1 seconds.
        Play.PlayerAt(enemy.transform.position.x - 5f, enemy.transform.position.y - 0.3f);
        enemy.enemyAI = Enemy_AIR_AI.air_ai_target;
        float y = enemy.transform.position.y;
        Host.Run(0.1f);
        Assert.True(enemy.transform.position.y > y);
    }

    [Fact]
    public void A_flyer_given_the_trigger_spawn_kind_patrols_without_errors()
    {
        Play.Level();
        EnemyFlyFollow enemy = Flyer();
        enemy.GetComponent<EnemySpeicalAI>().Init(Enemy_Speical_AI.Enemy_SpeicalAI_Trigger, Enemy_Speical_AI_Type.Enemy_SpeicalAI_None);
        Host.Run(0.5f);
        Assert.Equal(Enemy_AIR_AI.air_ai_patrol, enemy.enemyAI);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void On_a_force_moving_level_an_enemy_left_50_behind_dies()
    {
        Play.Level(() => LevelManager.Instance.GameType = Game_Type_Enum.ForceMoving);
        EnemyFlyFollow enemy = Flyer();
        // The enemy lives at 49 units behind and dies at 51, which brackets the 50-unit cutoff.
        Play.PlayerAt(enemy.transform.position.x + 49f, enemy.transform.position.y);
        Host.Step();
        Assert.False(enemy.GetComponent<EnemyAIData>().isDead);
        Play.PlayerAt(enemy.transform.position.x + 51f, enemy.transform.position.y);
        Host.Step();
        Assert.True(enemy.GetComponent<EnemyAIData>().isDead);
    }

    [Fact]
    public void A_dying_enemy_leaves_the_battle_triggers_and_drops_the_chest_it_carries()
    {
        Play.Level(() => LevelManager.Instance.MPlayMode = PLAY_MODE_ENUM.Play_Mode_EXPChallenge);
        EnemyFlyFollow enemy = Flyer();
        LevelManager level = LevelManager.Instance;
        level.forceBattleTrigger = new GameObject("ForceBattle").AddComponent<ForceBattleTrigger>();
        level.forceMovingBattlerTrigger = new GameObject("ForceMovingBattle").AddComponent<ForceMovingBattlerTrigger>();
        level.sceneManager.challengeTrigger = new GameObject("Challenge").AddComponent<ChallengeStartTrigger>();
        Transform other = new GameObject("Other").transform;
        // The force battle trigger holds two enemies, while the other two triggers hold only this
        // one.
        level.forceBattleTrigger.enemies.AddRange(new[] { enemy.transform, other });
        level.forceMovingBattlerTrigger.enemies.Add(enemy.transform);
        level.sceneManager.challengeTrigger.enemies.Add(enemy.transform);
        Transform marker = UIManager.enemySpawnPool.Spawn("Effect_EnemySpawn");
        marker.parent = enemy.transform;
        marker.localPosition = new Vector3(0, 1, 0);
        enemy.GetComponent<EnemyAIData>().ad = marker;

        // Death removes the enemy from each trigger. A trigger whose list empties is marked
        // finished, while the force battle trigger still holds Other and stays open.
        enemy.Dead();
        Assert.Equal(new[] { other }, level.forceBattleTrigger.enemies);
        Assert.False(level.forceBattleTrigger.isFinished);
        Assert.True(level.forceMovingBattlerTrigger.isFinished && level.sceneManager.challengeTrigger.isFinished);
        Transform chest = Play.Spawned(UIManager.enemySpawnPool).Single(t => t.name == "ADChest");
        // The chest spawns at the carried marker's position, one unit above the enemy, and plays
        // its drop state. The marker is then despawned and the reference cleared.
        Assert.Equal(enemy.transform.position + Vector3.up, chest.position);
        Assert.True(chest.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("drop"));
        Assert.False(UIManager.enemySpawnPool.IsSpawned(marker));
        Assert.Null(enemy.GetComponent<EnemyAIData>().ad);
    }
}
