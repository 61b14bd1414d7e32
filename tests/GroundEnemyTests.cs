/*
 * Covers the ground enemies the level places by special AI kind. These are a trigger enemy that
 * stays dormant until the player is close, one that falls from the air and wakes on landing, a
 * patrol enemy whose shield hurts on contact, a jump in reaction to a bullet with a cooldown, and
 * a dodgeable hit that can miss. Play.Ground returns the placed enemy of each kind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GroundEnemyTests
{
    static bool Shown(Transform enemy) { return enemy.GetComponent<EnemyAIData>().skinnedMeshRenderers[0].enabled; }
    static int SpawnEffects() { return Play.Spawned(UIManager.enemySpawnPool).Count(t => t.name == "Effect_EnemySpawn"); }

    [Fact]
    public void A_trigger_enemy_stays_hidden_until_the_player_comes_near()
    {
        Play.Level();
        // This enemy sits at x 26 in the built level.
        Transform enemy = Play.Ground(Enemy_Speical_AI.Enemy_SpeicalAI_Trigger);
        EnemyLeftOrRightFind ai = enemy.GetComponent<EnemyLeftOrRightFind>();
        Assert.True(Play.Ground(Enemy_Speical_AI.Enemy_SpeicalAI_Normal).GetComponent<EnemyLeftOrRightFind>().enabled);
        Play.PlayerAt(24f);
        Host.Run(0.5f);
        // Two units away it stays hidden, with its AI, collider and animator off and a kinematic
        // body.
        Assert.False(Shown(enemy));
        Assert.False(ai.enabled || ai.m_Collider.enabled || ai.m_EnemyControll.MAnimator.enabled);
        Assert.True(ai.m_EnemyControll.MRigidbody.isKinematic);
        // At 1.4 units it wakes, becomes a Normal enemy and spawns one appear effect.
        Play.PlayerAt(24.6f);
        Host.Step();
        Assert.True(Shown(enemy) && ai.enabled && ai.m_Collider.enabled && !ai.m_EnemyControll.MRigidbody.isKinematic);
        Assert.Equal(Enemy_Speical_AI.Enemy_SpeicalAI_Normal, enemy.GetComponent<EnemySpeicalAI>().enemySpeicalAI);
        Assert.Equal(1, SpawnEffects());
    }

    [Fact]
    public void An_enemy_in_the_air_drops_near_the_player_and_wakes_once_on_the_ground()
    {
        Play.Level();
        Transform enemy = Play.Ground(Enemy_Speical_AI.Enemy_SpeicalAI_InTheAir);
        EnemyLeftOrRightFind ai = enemy.GetComponent<EnemyLeftOrRightFind>();
        Play.PlayerAt(29f);
        Host.Run(0.5f);
        // The enemy hangs at y 5 until the player comes near. It then falls visibly, with its AI
        // still off and no effect yet.
        Assert.Equal(5f, enemy.position.y);
        Assert.False(Shown(enemy));
        Play.PlayerAt(30.6f);
        Host.Run(0.3f);
        Assert.InRange(enemy.position.y, 1f, 4.9f);
        Assert.True(Shown(enemy));
        Assert.False(ai.enabled);
        Assert.Equal(0, SpawnEffects());
        // Landing switches the AI on and spawns the appear effect, and the body then settles at y
        // 0.
        Assert.True(Play.Until(() => ai.enabled, 2f));
        Assert.True(enemy.position.y < 0.7f);
        Assert.Equal(1, SpawnEffects());
        Host.Run(1f);
        Assert.Equal(0f, enemy.position.y, 2);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void A_live_shield_hurts_the_player_that_touches_it_but_not_an_invincible_one()
    {
        Play.Level();
        Transform enemy = Play.Ground(Enemy_Speical_AI.Enemy_SpeicalAI_Patrol2);
        PlayerController player = PlayerController.curPlayer;
        // An invincible player takes no harm from the shield.
        player.invincible = true;
        Play.PlayerAt(37.5f);
        Host.Run(0.2f);
        Assert.Equal(100, player.DataHp);
        player.invincible = false;
        // Stepping away for a frame and back gives the shield a fresh contact.
        Play.PlayerAt(35f);
        Host.Step();
        Play.PlayerAt(37.5f);
        Host.Run(0.2f);
        // The hit costs GetRealAttack(15, 1), puts the player in the hurt debuff and animation,
        // and leaves the shield active.
        Assert.Equal(100 - GeneralFunction.GetRealAttack(15, 1), player.DataHp);
        Assert.Equal(PlayerController.DebuffType.DebuffType_Hurt, player.curDebuffType);
        Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("hurt"));
        Assert.True(enemy.GetComponent<EnemyLeftOrRightFind>().enemyShield.activeSelf);
    }

    [Fact]
    public void A_bullet_makes_the_enemy_jump_and_a_second_inside_the_cooldown_does_not()
    {
        Play.Level();
        Transform enemy = Play.Ground(Enemy_Speical_AI.Enemy_SpeicalAI_Normal);
        GameObject bullet = new GameObject("PlayerBullet") { tag = "Bullet" };
        // A trigger box tagged Bullet one unit left of the enemy counts as an incoming shot.
        SceneKit.Box(bullet, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f), true);
        bullet.transform.position = new Vector3(enemy.position.x - 1f, 0.5f, 0);
        Host.Step();
        Animator animator = enemy.GetComponent<Animator>();
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("jump"));
        Assert.Equal(5f, enemy.GetComponent<Rigidbody>().velocity.y);
        // The test waits for the jump to finish, so the second shot comes after landing but still
        // inside the cooldown.
        Assert.True(Play.Until(() => enemy.position.y == 0f && !animator.GetCurrentAnimatorStateInfo(0).IsName("jump"), 2f));
        // Moving the bullet away and back gives a fresh contact for the second shot.
        bullet.transform.position = new Vector3(0, 10, 0);
        Host.Step();
        bullet.transform.position = new Vector3(enemy.position.x - 1f, 0.5f, 0);
        Host.Step();
        Assert.Equal(0f, enemy.GetComponent<Rigidbody>().velocity.y, 1);
        Assert.False(animator.GetCurrentAnimatorStateInfo(0).IsName("jump"));
    }

    [Fact]
    public void A_dodgeable_hit_that_misses_shows_a_miss_and_leaves_hp()
    {
        Play.Level();
        PlayerController player = PlayerController.curPlayer;
        player.dodge = 100;
        // With dodge 100 this dodgeable hit misses and shows MissSprite, while the same hit marked
        // not dodgeable costs 22 of the 30.
        player.TakeDamage(null, 30, DAMAGE_TYPE_ENUM.damage_type_normal, EnemyAIBase.Enemy_State.Normal, true);
        Assert.Equal(100, player.DataHp);
        Assert.Contains(Play.Spawned(UIManager.uiFontPool), t => t.name == "MissSprite");
        player.TakeDamage(null, 30, DAMAGE_TYPE_ENUM.damage_type_normal, EnemyAIBase.Enemy_State.Normal, false);
        Assert.Equal(100 - 22, player.DataHp);
    }
}
