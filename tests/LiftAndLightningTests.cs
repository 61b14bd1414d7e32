/*
 * Drives the level scene frame by frame and checks the three lifts, the platform colliders and the
 * lightning against fixed positions, timings and damage. Play.Level seeds the random generator
 * with 7 and loads the level. Each test then places the player with Play.PlayerAt and advances
 * time with Host.Step, Host.Run or Play.Until. Platform is shared by the lift and collider tests
 * and finds a lift's "Platform" child among the map's scene objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LiftAndLightningTests
{
    static Transform Platform(string lift)
    {
        // Single throws when no object, or more than one, has that name, so a renamed or
        // duplicated lift fails here.
        return LevelScene.map.needDestroySceneObjects.Single(go => go.name == lift).transform.Find("Platform");
    }

    [Fact]
    public void Each_lift_moves_its_platform_there_and_back_on_its_own_path()
    {
        Play.Level();
        var seen = new Dictionary<string, List<Vector3>>();
        foreach (string lift in new[] { "Lift_Horizontal", "Lift_Vertical", "Lift_L" }) seen[lift] = new List<Vector3>();
        // Each lift is sampled for 400 frames. The min and max asserts below only pass if the
        // samples reach both ends of every path.
        for (int i = 0; i < 400; i++)
        {
            // The position is read before stepping, so the first sample is the start position.
            foreach (var pair in seen) pair.Value.Add(Platform(pair.Key).position);
            Host.Step();
        }
        List<Vector3> h = seen["Lift_Horizontal"], v = seen["Lift_Vertical"], l = seen["Lift_L"];
        // The precision argument rounds to one decimal place. The horizontal lift must sweep x
        // from 45 to 51 with y fixed at 1.5.
        Assert.Equal(45f, h.Min(p => p.x), 1);
        Assert.Equal(51f, h.Max(p => p.x), 1);
        Assert.All(h, p => Assert.Equal(1.5f, p.y));
        Assert.Equal(0f, v.Min(p => p.y), 1);
        Assert.Equal(4f, v.Max(p => p.y), 1);
        Assert.All(v, p => Assert.Equal(54f, p.x));
        // For the L lift, the corner is at (58, 4). Every sample lies on the leg with x at 58 or
        // the leg with y at 4, so the path runs between y 1 and the corner and then out to x 61.
        Assert.Contains(l, p => Vector3.Distance(p, new Vector3(58, 4, 0)) < 0.2f);
        Assert.Equal(61f, l.Max(p => p.x), 1);
        Assert.Equal(1f, l.Min(p => p.y), 1);
        Assert.All(l, p => Assert.True(p.x == 58f || p.y == 4f));
        Assert.Equal(Platform("Lift_Vertical").gameObject, LevelScene.map.specialLifts.Single());
        // The keys are sorted so the comparison does not depend on the dictionary's order.
        Assert.Equal(new[] { "liftpath1", "liftpath2", "liftpath3" }, iTweenPath.paths.Keys.OrderBy(k => k));
    }

    [Fact]
    public void A_platform_is_solid_only_while_the_player_is_not_below_its_lower_half()
    {
        Play.Level();
        BoxCollider box = Platform("Lift_Horizontal").GetComponent<BoxCollider>();
        // With the player still at the origin, the platform at y 1.5 stays non-solid. Across the
        // next steps, the switch point lies between player y 1.3 and 1.4.
        Host.Step();
        Assert.False(box.enabled);
        Play.PlayerAt(48f, 1.4f);
        Host.Step();
        Assert.True(box.enabled);
        Play.PlayerAt(48f, 1.3f);
        Host.Step();
        Assert.False(box.enabled);
    }

    [Fact]
    public void The_lightning_strikes_the_player_once_and_the_maker_waits_for_it()
    {
        Play.Level();
        PlayerController player = PlayerController.curPlayer;
        Play.PlayerAt(30f);
        // The player spends one frame at x 30 before the move to 42. The invincible test repeats
        // the same approach.
        Host.Step();
        Play.PlayerAt(42f);
        Transform warning = LevelScene.map.GetComponentInChildren<LightingMaker>().transform.Find("Warning");
        // The warning must show within 0.2 s. Within a further 1.1 s the strike must spawn under
        // effectroot, and by then the warning must be hidden.
        Assert.True(Play.Until(() => warning.gameObject.activeSelf, 0.2f));
        Assert.True(Play.Until(() => LevelManager.effectroot.transform.childCount == 1, 1.1f));
        Assert.False(warning.gameObject.activeSelf);
        Transform strike = LevelManager.effectroot.transform.GetChild(0);
        Host.Step();
        // The strike sits at the player's x, 3.3 units up.
        Assert.Equal(new Vector3(42f, 3.3f, 0f), strike.localPosition);
        Play.PlayerAt(43f);
        Host.Run(0.5f);
        // After the player moves to 43, the strike follows within half a second.
        Assert.Equal(43f, strike.localPosition.x);
        int strikes = 0, hp = 100;
        // Each frame counts one strike when the HP drops and checks that no second strike object
        // exists. The loop ends once the strike object is destroyed, which makes !strike true
        // through Unity's null check.
        Assert.True(Play.Until(() =>
        {
            Assert.True(LevelManager.effectroot.transform.childCount <= 1);
            if (player.DataHp < hp) strikes++;
            hp = player.DataHp;
            return !strike;
        }, 3f));
        Assert.Equal(1, strikes);
        // The single hit costs GetRealAttack(15, 1) from the starting 100 HP.
        Assert.Equal(100 - GeneralFunction.GetRealAttack(15, 1), player.DataHp);
        // No new strike appears for 2.9 s, but one does within the next 0.3 s, so the maker waits
        // about 3 s after a strike ends.
        Assert.False(Play.Until(() => LevelManager.effectroot.transform.childCount > 0, 2.9f));
        Assert.True(Play.Until(() => LevelManager.effectroot.transform.childCount > 0, 0.3f));
    }

    [Fact]
    public void An_invincible_player_takes_no_strike()
    {
        Play.Level();
        PlayerController.curPlayer.invincible = true;
        Play.PlayerAt(30f);
        Host.Step();
        Play.PlayerAt(42f);
        // Five seconds cover more than one warning-and-strike cycle, yet the HP stays at 100.
        Host.Run(5f);
        Assert.Equal(100, PlayerController.curPlayer.DataHp);
    }
}
