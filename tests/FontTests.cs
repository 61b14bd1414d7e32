/*
 * Checks the floating combat text. FontCreate spawns damage labels, combo sprites, miss sprites
 * and buff text from the player and UI font pools, FontShow animates a pooled number and picks
 * digit sprites per colour, and FontShowContainer stacks numbers for one target. Host.Run advances
 * simulated time so each test can sample an animation part way through and confirm the object
 * returns to its pool at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FontTests
{
    static GameObject Target() { return Play.Flyer().gameObject; }

    static FontShow SpawnShow(int number, FONT_COLOR_ENUM color)
    {
        // The number is set before the caller starts a normal or critical animation.
        FontShow show = UIManager.uiFontPool.Spawn("FontNormalShow").GetComponent<FontShow>();
        show.Show(number, color);
        return show;
    }

    [Fact]
    public void A_players_hit_shows_its_number_and_the_combo()
    {
        Play.Level();
        GameObject target = Target();
        FontCreate.Instance.ShowNumber(123, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, target);
        MeshText label = Play.Spawned(UIManager.playerSpawnPool).Single(t => t.name == "DamageLabel").GetComponent<MeshText>();
        Assert.Equal("123", label.text);
        // The label appears two units above the target.
        Assert.Equal(target.transform.position + Vector3.up * 2, label.transform.position);
        // The combo display is the first child of ComboSprite and is spawned from the UI font
        // pool.
        Transform combo = GameObject.Find("ComboSprite").transform.GetChild(0);
        Assert.True(UIManager.uiFontPool.IsSpawned(combo));
        // A combo of 1 uses a single digit sprite, com_1; sprites without a name are skipped.
        Assert.Equal(new[] { "com_1" }, combo.GetComponentsInChildren<UISprite>().Select(s => s.spriteName).Where(n => n != null));
        Assert.Contains(combo.GetComponentsInChildren<UISprite>(), s => s.name == "SpriteCombo");
        Assert.Equal(21, combo.GetComponent<UIWidget>().depth);
        Assert.Equal(1, FontCreate.Instance.ComboMax);
        Assert.Equal("Combo x1", MainGameUIManager.Instance.target3Text);

        Host.Run(0.5f);
        // Half a second in, the label has risen more than 0.4 units; by 1.3 seconds both it and
        // the combo display have been returned.
        Assert.True(label.transform.position.y > target.transform.position.y + 2.4f);
        Host.Run(0.8f);
        Assert.False(UIManager.playerSpawnPool.IsSpawned(label.transform));
        Assert.Empty(Play.Spawned(UIManager.uiFontPool));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void The_combo_resets_after_its_time_but_its_best_stays_until_the_next_level()
    {
        Play.Level();
        GameObject target = Target();
        FontCreate font = FontCreate.Instance;
        font.ShowNumber(5, FONT_TYPE_ENUM.font_type_playerSkillDamageNumber, target);
        Host.Step();
        font.ShowNumber(7, FONT_TYPE_ENUM.font_type_playerCriticalDamageNumber, target);
        // Skill and critical numbers both count toward the combo, and a new combo display replaces
        // the previous one rather than stacking.
        Assert.Equal(2, font.m_ComboNumber);
        Assert.Single(GameObject.Find("ComboSprite").transform.Cast<Transform>(), t => UIManager.uiFontPool.IsSpawned(t));
        // Past m_ComboTime with no hit the count drops to 0, while ComboMax keeps the best of 2
        // until Build resets it.
        Host.Run(font.m_ComboTime + 0.1f);
        Assert.Equal(0, font.m_ComboNumber);
        font.ShowNumber(9, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, target);
        Assert.Equal(1, font.m_ComboNumber);
        Assert.Equal(2, font.ComboMax);
        font.Build();
        Assert.Equal(0, font.ComboMax);
    }

    [Fact]
    public void A_miss_rises_grows_fades_and_goes_back()
    {
        Play.Level();
        FontCreate.Instance.ShowMiss(Target());
        Transform miss = Play.Spawned(UIManager.uiFontPool).Single(t => t.name == "MissSprite");
        Vector3 start = miss.localPosition;
        // At 0.52 seconds the miss is part way through growing and rising. By 0.92 seconds it is
        // nearly transparent, and by 1.12 seconds it is back in the pool.
        Host.Run(0.52f);
        Assert.InRange(miss.localScale.x, 0.4f, 0.7f);
        Assert.InRange(miss.localPosition.y - start.y, 40f, 70f);
        Host.Run(0.4f);
        Assert.InRange(miss.GetComponent<UISprite>().alpha, 0f, 0.3f);
        Host.Run(0.2f);
        Assert.False(UIManager.uiFontPool.IsSpawned(miss));
    }

    [Fact]
    public void A_buff_shows_its_text_over_the_target()
    {
        Play.Level();
        GameObject target = new GameObject("Target");
        Transform buff = FontCreate.Instance.ShowTemporaryBuff("ATK+10", target);
        Host.Run(2f);
        // The buff text is still shown after 2 seconds and keeps the target's x position.
        Assert.Equal("ATK+10", buff.GetComponent<MeshText>().text);
        Assert.True(UIManager.playerSpawnPool.IsSpawned(buff));
        Assert.Equal(target.transform.position.x, buff.position.x);
    }

    [Fact]
    public void A_normal_number_rises_and_a_critical_one_grows_then_fades_and_both_go_back()
    {
        Play.Level();
        FontShow normal = SpawnShow(42, FONT_COLOR_ENUM.font_color_gray);
        normal.BuildNormal();
        Host.Run(1.3f);
        // A normal number ends 200 units up and is returned by 1.3 seconds.
        Assert.Equal(200f, normal.transform.localPosition.y, 1);
        Assert.False(UIManager.uiFontPool.IsSpawned(normal.transform));

        FontShow critical = SpawnShow(7, FONT_COLOR_ENUM.font_color_darkred);
        critical.BuildCritical();
        Assert.Contains(critical.GetComponentsInChildren<UISprite>(), s => s.name == "CriticalFont");
        // A critical number starts at scale 0.2 and reaches 2 by 0.32 seconds. It then fades to
        // zero alpha and is returned by 0.84 seconds.
        Assert.Equal(0.2f, critical.transform.localScale.x);
        Host.Run(0.32f);
        Assert.Equal(2f, critical.transform.localScale.x, 2);
        Assert.True(UIManager.uiFontPool.IsSpawned(critical.transform));
        Host.Run(0.52f);
        Assert.Equal(0f, critical.GetComponent<UIWidget>().alpha, 2);
        Assert.Empty(Play.Spawned(UIManager.uiFontPool));
    }

    [Fact]
    public void Each_colour_has_its_digit_sprites()
    {
        Play.Level();
        FontShow show = SpawnShow(1, FONT_COLOR_ENUM.font_color_gray);
        // The colour picks the sprite prefix, and the digit is appended to it.
        Assert.Equal("3hit_4", show.GetTextName(4, FONT_COLOR_ENUM.font_color_orange));
        Assert.Equal("com_4", show.GetTextName(4, FONT_COLOR_ENUM.font_color_red));
        Assert.Equal("cri_4", show.GetTextName(4, FONT_COLOR_ENUM.font_color_darkred));
        Assert.Equal("nor_4", show.GetTextName(4, FONT_COLOR_ENUM.font_color_gray));
        Assert.Equal("ski_4", show.GetTextName(4, FONT_COLOR_ENUM.font_color_purple));
    }

    [Fact]
    public void A_container_stacks_one_targets_numbers_up_to_its_count_and_goes_away()
    {
        Play.Level();
        GameObject target = Target();
        FontShowContainer container = new GameObject("Container").AddComponent<FontShowContainer>();
        container.m_PrefabText = UIManager.uiFontPool.prefabs["FontNormalShow"];
        container.m_MaxCount = 2;
        // An empty container accepts nothing. After the first number it accepts more only for the
        // same target and only while under m_MaxCount.
        Assert.False(container.CheckCanAdd(target));
        container.build(12, target, FONT_COLOR_ENUM.font_color_orange);
        Assert.True(container.CheckCanAdd(target));
        Assert.False(container.CheckCanAdd(new GameObject("Other")));
        container.build(34, target, FONT_COLOR_ENUM.font_color_orange);
        Assert.False(container.CheckCanAdd(target));
        // Each new number sits 100 units above the previous one, and 34 in orange is drawn as the
        // digits 3 and 4.
        Assert.Equal(new[] { 0f, 100f }, container.fontObjs.Select(f => f.transform.localPosition.y));
        Assert.Equal(new[] { "3hit_3", "3hit_4" }, container.fontObjs[1].GetComponentsInChildren<UISprite>().Select(s => s.spriteName));
        Host.Run(0.52f);
        // About half a second after its last number the container destroys itself, so it compares
        // false.
        Assert.False(container);
    }
}
