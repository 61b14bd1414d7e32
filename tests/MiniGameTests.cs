/*
 * Drives the first mini game: it spawns enemies by prefab number from UIManager.enemySpawnPool,
 * kills them by tapping, attacking or calling Die, and checks the score, clock, rewards,
 * punishments, counts and movement. Play.MiniGame seeds the random generator with 1 by default and
 * loads the scene. Clock reads MiniGame1UIManager.Instance, which holds the challenge time, freeze
 * time and card count. Alive counts an enemy as living while its layer is "Enemy", so a kill shows
 * up as a layer change. Set is chained on an enemy to preset its rewardIndex or punishIndex before
 * Die.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests
{
    static MiniGame1UIManager Clock { get { return MiniGame1UIManager.Instance; } }

    static T Spawn<T>(int n, Vector3 at) where T : MiniGame1EnemyCtrl
    {
        // The prefab name is "MiniGame1_Enemy" followed by n. GetComponent returns null when the
        // spawned object has no T.
        return UIManager.enemySpawnPool.Spawn("MiniGame1_Enemy" + n, at, Quaternion.identity).GetComponent<T>();
    }

    static MiniGame1EnemyGroundAI Ground(int n, bool special = false)
    {
        // Every ground enemy starts in lane 0, and Build must run after spawning to set it up as
        // special or not.
        MiniGame1EnemyGroundAI enemy = Spawn<MiniGame1EnemyGroundAI>(n, MiniGameScene.lanes[0]);
        enemy.Build(special);
        return enemy;
    }

    static void Tap(Vector3 world)
    {
        Input.Tap(SceneKit.ScreenPoint(world));
        // One step lets the game process the tap before the caller asserts.
        Host.Step();
    }

    static bool Alive(Transform t) { return t.gameObject.layer == LayerMask.NameToLayer("Enemy"); }

    [Fact]
    public void A_challenge_with_taps_ends_with_the_score_of_the_enemies_hit()
    {
        Play.MiniGame();
        MiniGame1Manager manager = MiniGame1Manager.Instance;
        manager.StartChallenge();
        int expected = 0, kills = 0;
        float nextTap = 0, end = Time.time + 60f;
        // The loop stops when the challenge finishes, or after 60 s of game time so a stuck run
        // fails.
        while (!manager.challengeFinished && Time.time < end)
        {
            List<Transform> alive = Play.Spawned(UIManager.enemySpawnPool).Where(Alive).ToList();
            // Only the first living enemy inside the box with |x| < 8 and y between -1 and 7 is
            // aimed at.
            Transform aim = alive.FirstOrDefault(t => Mathf.Abs(t.position.x) < 8f && t.position.y > -1f && t.position.y < 7f);
            if (aim != null && Time.time >= nextTap)
            {
                // Taps are spaced at least half a second apart.
                nextTap = Time.time + 0.5f;
                Input.Tap(SceneKit.ScreenPoint(aim.position + Vector3.up * 0.5f));
            }
            Host.Step();
            // Enemies alive before the step but not after are kills. Rewards and punishing ground
            // enemies add nothing to the expected score, and the reward test below also ends with
            // a score of 0.
            foreach (Transform t in alive.Where(t => !Alive(t)))
            {
                kills++;
                MiniGame1EnemyCtrl enemy = t.GetComponent<MiniGame1EnemyCtrl>();
                MiniGame1EnemyGroundAI ground = enemy as MiniGame1EnemyGroundAI;
                if (!enemy.isReward && (ground == null || !ground.isPunish)) expected += enemy.score;
            }
        }
        Assert.True(manager.challengeFinished);
        // The clock must stop at exactly 0 when the challenge finishes.
        Assert.Equal(0f, Clock.challengeTime);
        Assert.True(kills >= 5);
        Assert.Equal(expected, manager.score);
        Assert.Empty(Play.Errors);
        // After 9 s to settle, another 9 s must leave the spawned count unchanged, so spawning has
        // stopped after the finish.
        Host.Run(9f);
        int spawned = Play.Spawned(UIManager.enemySpawnPool).Count();
        Host.Run(9f);
        Assert.Equal(spawned, Play.Spawned(UIManager.enemySpawnPool).Count());
    }

    [Fact]
    public void A_tap_over_the_UI_does_nothing_and_one_elsewhere_aims_and_kills_for_the_score()
    {
        Play.MiniGame();
        MiniGame1EnemyGroundAI enemy = Ground(3);
        Host.Run(0.5f);
        // Enemy 3's tag reads "+30", which matches the 30 points scored on its kill.
        Assert.Equal("+30", Play.Spawned(UIManager.uiPool).Single(t => t.name == "MiniGameEnemyTag").GetComponent<MiniGameEnemyTag>().text);
        // isOverUI is static, so it is reset straight after the blocked tap.
        UICamera.isOverUI = true;
        Tap(enemy.transform.position + Vector3.up * 0.5f);
        UICamera.isOverUI = false;
        Assert.True(Alive(enemy.transform));
        Tap(enemy.transform.position + Vector3.up * 0.5f);
        Assert.False(Alive(enemy.transform));
        Assert.Equal(30, MiniGame1Manager.Instance.score);
        Assert.DoesNotContain(Play.Spawned(UIManager.uiPool), t => t.name == "MiniGameEnemyTag");
        // The "aim" marker must move to the enemy's x, compared at precision 0.
        Assert.Equal(enemy.transform.position.x, GameObject.Find("aim").transform.position.x, 0);
        Assert.InRange(MiniGame1Manager.Instance.player.transform.localEulerAngles.y, -90f, -45f);
    }

    [Fact]
    public void Each_reward_and_punishment_does_its_part()
    {
        Play.MiniGame();
        // Reward 0 freezes the clock for 3 s and shows Effect_Freeze. Reward 1 adds one equipment
        // card, on ground and air enemies alike.
        MiniGame1EnemyGroundAI freeze = Ground(2).Set("rewardIndex", 0);
        freeze.Die();
        Assert.Equal(3f, Clock.challengeFreezeTime);
        Assert.Contains(Play.Spawned(UIManager.uiPool), t => t.name == "Effect_Freeze");
        Ground(9).Set("rewardIndex", 1).Die();
        Assert.Equal(1, Clock.extraEquipmentCardCount);
        MiniGame1EnemyAirAI card = Spawn<MiniGame1EnemyAirAI>(7, MiniGameScene.lanes[4]);
        card.Build();
        card.Set("rewardIndex", 1).Die();
        Assert.Equal(2, Clock.extraEquipmentCardCount);
        // Punishment 0 takes 3 s off the clock (30 down to 27) and shows "timeMinus". Punishment 1
        // slows the player for 5 s.
        Ground(4).Set("punishIndex", 0).Die();
        Assert.Equal(27f, Clock.challengeTime);
        Assert.True(GameObject.Find("timeMinus").activeSelf);
        Ground(10).Set("punishIndex", 1).Die();
        Assert.Equal(5f, MiniGame1Manager.Instance.player.slowDownTime);
        Assert.Contains(Play.Spawned(UIManager.playerSpawnPool), t => t.name == "Effect_Slow");
        // None of these deaths scores.
        Assert.Equal(0, MiniGame1Manager.Instance.score);
    }

    [Fact]
    public void The_clock_holds_while_frozen_and_runs_down_otherwise()
    {
        Play.MiniGame();
        MiniGame1Manager.Instance.StartChallenge();
        Clock.challengeFreezeTime = 1f;
        // With a 1 s freeze, the clock still reads 30 after 0.9 s. After 2.0 s in all, about 1 s
        // of running leaves it near 29.
        Host.Run(0.9f);
        Assert.Equal(30f, Clock.challengeTime);
        Host.Run(1.1f);
        Assert.InRange(Clock.challengeTime, 28.9f, 29.1f);
    }

    [Fact]
    public void Three_seconds_off_at_the_end_finish_the_challenge()
    {
        Play.MiniGame();
        MiniGame1Manager.Instance.StartChallenge();
        Clock.challengeTime = 2f;
        // With 2 s left, the 3 s penalty stops at 0 and ends the challenge at once.
        Ground(4).Set("punishIndex", 0).Die();
        Assert.Equal(0f, Clock.challengeTime);
        Assert.True(MiniGame1Manager.Instance.challengeFinished);
    }

    [Fact]
    public void A_slowed_player_attacks_half_as_often()
    {
        Play.MiniGame();
        MiniGame1PlayerController player = MiniGame1Manager.Instance.player;
        MiniGame1EnemyGroundAI first = Ground(1), second = Ground(3);
        second.transform.position = MiniGameScene.lanes[1];
        // An unslowed player lands a second attack 0.4 s after the first.
        player.Attack(first.transform.position);
        Host.Run(0.4f);
        player.Attack(second.transform.position);
        Assert.False(Alive(second.transform));

        MiniGame1EnemyGroundAI third = Ground(5), fourth = Ground(8);
        fourth.transform.position = MiniGameScene.lanes[1];
        player.slowDownTime = 5f;
        // The 0.7 s wait clears the earlier cooldown. While slowed, an attack 0.4 s after the last
        // one fails, but one 0.6 s after succeeds.
        Host.Run(0.7f);
        player.Attack(third.transform.position);
        Host.Run(0.4f);
        player.Attack(fourth.transform.position);
        Assert.False(Alive(third.transform));
        Assert.True(Alive(fourth.transform));
        Host.Run(0.2f);
        player.Attack(fourth.transform.position);
        Assert.False(Alive(fourth.transform));
    }

    [Fact]
    public void Special_and_flying_enemies_give_their_place_back_on_death()
    {
        Play.MiniGame();
        MiniGame1Manager manager = MiniGame1Manager.Instance;
        // A special ground enemy's death leaves specialEnemyCount at 6, and a normal one's leaves
        // it unchanged.
        Ground(1, true).Die();
        Assert.Equal(6, manager.specialEnemyCount);
        Ground(1).Die();
        Assert.Equal(6, manager.specialEnemyCount);
        MiniGame1EnemyAirAI flyer = Spawn<MiniGame1EnemyAirAI>(6, MiniGameScene.lanes[4]);
        flyer.Build();
        flyer.Die();
        Assert.Equal(3, manager.airEnemyCount);

        Host.Run(0.5f);
        UIManager.enemySpawnPool.Despawn(flyer.transform);
        // The pool hands the despawned flyer back as the same transform. After Build runs again,
        // it must fly within one unit of lane 4's height.
        Assert.Same(flyer.transform, UIManager.enemySpawnPool.Spawn("MiniGame1_Enemy6", MiniGameScene.lanes[4], Quaternion.identity));
        flyer.Build();
        Host.Run(0.5f);
        Assert.InRange(flyer.transform.position.y, MiniGameScene.lanes[4].y - 1f, MiniGameScene.lanes[4].y + 1f);
    }

    [Fact]
    public void Ground_enemies_turn_at_a_ledge_and_all_are_faster_in_the_last_ten_seconds()
    {
        Play.MiniGame();
        MiniGame1EnemyGroundAI enemy = Spawn<MiniGame1EnemyGroundAI>(1, new Vector3(5.5f, 2.6f, 0));
        enemy.Build(false);
        // A normal ground enemy moves at 0.03.
        Assert.Equal(0.03f, enemy.speed);
        EnemyControll control = enemy.GetComponent<EnemyControll>();
        // Starting at x 5.5, it must turn left within 3 s while x is between 6 and 7, then stay
        // between x 1 and 7 at a height of 2.5.
        Assert.True(Play.Until(() => control.MDirection == Enemy_Direction.enemy_dir_left, 3f));
        Assert.InRange(enemy.transform.position.x, 6f, 7f);
        Host.Run(3f);
        Assert.InRange(enemy.transform.position.x, 1f, 7f);
        Assert.Equal(2.5f, enemy.transform.position.y, 1);

        // With 10 s left on the clock, a newly built enemy moves at 0.045, 1.5 times the normal
        // 0.03.
        Clock.challengeTime = 10f;
        Ground(3).Build(false);
        MiniGame1EnemyGroundAI fast = Ground(1);
        Assert.Equal(0.045f, fast.speed, 3);
    }
}
