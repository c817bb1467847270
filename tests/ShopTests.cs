/*
 * Covers the upgrade shop at build index 1: buying spell levels, purchase limits, hover scaling,
 * spell info text, debug keys, the defensive spell choice and the fade into the tower. OpenShop
 * saves souls and fireball level before loading, so the shop starts from saved progress. It then
 * lowers health to show that the shop restores it. Results are read from UI text, button
 * interactability and the names of outline materials.
 */
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ShopTests : GameTest
    {
        static string Text(string name) { return Find<Text>(name).text; }
        static string Tmp(string name) { return Find<TextMeshProUGUI>(name).text; }
        /// <summary>
        /// Selection is read from the outline renderer's material name: Selected, Unselected or
        /// Rainbow Outline.
        /// </summary>
        static string Outline(string icon) { return Find<Renderer>(icon + " Outline").sharedMaterial.name; }
        static bool Enabled(string name) { return Find<Button>(name).interactable; }

        /// <summary>
        /// Health 40 is set after the save and before the load, so reading 100 later proves the
        /// shop reset it.
        /// </summary>
        void OpenShop(int souls, int fireballLevel = 0)
        {
            PlayerStats.demonSouls = souls;
            PlayerStats.fireballLevel = fireballLevel;
            PlayerStats.SaveData();
            PlayerStats.health = 40;
            Load(1);
        }

        [Fact]
        public void BuyingAnUpgradeSpendsSoulsAndSavesTheLevel()
        {
            // Level 0 costs 10; two purchases spend all 30 souls, so the second cost 20, and the
            // cost shown after that is 40.
            OpenShop(30);
            Assert.Equal(100, PlayerStats.health);
            Assert.Equal("30", Tmp("Souls"));
            Assert.Equal("0", Text("Fireball Level"));
            Assert.Equal("10", Text("Fireball Cost"));
            // Clicking an icon selects it and deselects the other one.
            Do("click Fireball");
            Assert.Equal("Selected Outline", Outline("Fireball"));
            Assert.Equal("Unselected Outline", Outline("Thunderbolt"));
            Do("click Thunderbolt");
            Assert.Equal("Unselected Outline", Outline("Fireball"));

            Do("click Fireball Upgrade", "click Fireball Upgrade");
            Assert.Equal("0", Tmp("Souls"));
            Assert.Equal("2", Text("Fireball Level"));
            Assert.Equal("40", Text("Fireball Cost"));
            Assert.Equal("Fire Ball", Tmp("Spell Name"));
            Assert.Equal(2, PlayerStats.fireballLevel);
            PlayerPrefs.Reload();
            Assert.Equal(2, PlayerPrefs.GetInt("Fireball Level"));
            Assert.Equal(0, PlayerPrefs.GetInt("Demon Souls"));
            // With no souls left, both upgrade buttons are disabled.
            Assert.False(Enabled("Fireball Upgrade"));
            Assert.False(Enabled("Thunderbolt Upgrade"));
        }

        [Fact]
        public void PurchaseRules()
        {
            // 9 souls is below the cost of 10, so the button is disabled and calling the click
            // handler directly changes neither level nor souls.
            OpenShop(9);
            Assert.False(Enabled("Fireball Upgrade"));
            UpgradeButton fireball = Find<UpgradeButton>("Fireball");
            fireball.UpgradeButtonClicked();
            Assert.Equal(0, PlayerStats.fireballLevel);
            Assert.Equal(9, PlayerStats.demonSouls);

            // At level 9 the upgrade costs exactly 250, leaving 0 souls; level 10 is the top,
            // shown with cost - and a rainbow outline, and a direct call with 1000 souls buys
            // nothing more.
            OpenShop(250, 9);
            Assert.True(Enabled("Fireball Upgrade"));
            Do("click Fireball", "click Fireball Upgrade");
            Assert.Equal(0, PlayerStats.demonSouls);
            Assert.Equal("10", Text("Fireball Level"));
            Assert.Equal("-", Text("Fireball Cost"));
            Assert.False(Enabled("Fireball Upgrade"));
            Assert.Equal("Rainbow Outline", Outline("Fireball"));
            PlayerStats.demonSouls = 1000;
            Find<UpgradeButton>("Fireball").UpgradeButtonClicked();
            Assert.Equal(10, PlayerStats.fireballLevel);
            Assert.Equal(1000, PlayerStats.demonSouls);
        }

        [Fact]
        public void HoverScalesInUnscaledTime()
        {
            OpenShop(5);
            // With time slowed to 0.01 the hover scale still completes within 0.3 s, so the tween
            // ignores time scale; the icon grows to 1.05, and the upgrade button grows to 1.1 only
            // after souls rise from 5 to 10.
            Time.timeScale = 0.01f;
            Do("hover Frost Lance", "wait 0.3");
            Assert.Equal(1.05f, Find("Frost Lance").transform.localScale.x, 3);
            Do("leave Frost Lance", "wait 0.3");
            Assert.Equal(1f, Find("Frost Lance").transform.localScale.x, 3);
            Do("hover Frost Lance Upgrade", "wait 0.3");
            Assert.Equal(1f, Find("Frost Lance Upgrade").transform.localScale.x, 3);
            PlayerStats.demonSouls = 10;
            Do("hover Frost Lance Upgrade", "wait 0.3");
            Assert.Equal(1.1f, Find("Frost Lance Upgrade").transform.localScale.x, 3);
            Do("leave Frost Lance Upgrade", "wait 0.3");
            Assert.Equal(1f, Find("Frost Lance Upgrade").transform.localScale.x, 3);
        }

        /// <summary>
        /// Each row gives an icon and its expected info lines: Thunderbolt shows - as its next
        /// upgrade, Blink shows no damage or cooldown, and Drain shows only a percentage.
        /// </summary>
        [Theory]
        [InlineData("Fireball", "Fire Ball", "Damage: 25", "Next Upgrade: 27", "Cooldown: 1 seconds")]
        [InlineData("Thunderbolt", "Thunderbolt", "Damage: 15", "Next Upgrade: -", "Cooldown: 0.5 seconds")]
        [InlineData("Frost Lance", "Frost Lance", "Damage: 20", "Next Upgrade: 21", "Cooldown: 0.75 seconds")]
        [InlineData("Blink", "Blink", "", "", "")]
        [InlineData("Drain", "Drain", "Damage: 10% of the enemy health", "", "")]
        public void SpellInfoShowsOnHoverAndClearsOnLeave(string icon, string name, string damage, string next, string cooldown)
        {
            OpenShop(0);
            Do("hover " + icon);
            Assert.Equal(name, Tmp("Spell Name"));
            Assert.NotEqual("", Tmp("Spell Description"));
            Assert.Equal(damage, Tmp("Current Damage"));
            Assert.Equal(next, Tmp("Next Damage"));
            Assert.Equal(cooldown, Tmp("Current Cooldown"));
            Do("leave " + icon);
            Assert.Equal("", Tmp("Spell Name"));
            Assert.Equal("", Tmp("Current Damage"));
        }

        [Fact]
        public void TestKeysWorkOnlyInADevelopmentBuild()
        {
            // With isDebugBuild false the number keys do nothing; once it is true, Alpha1 grants
            // 100 souls and saves them, and Alpha2 resets souls and fireball level to 0.
            OpenShop(0, 3);
            Do("key Alpha1", "key Alpha2");
            Assert.Equal(0, PlayerStats.demonSouls);
            Assert.Equal(3, PlayerStats.fireballLevel);

            Debug.isDebugBuild = true;
            Do("key Alpha1");
            Assert.Equal(100, PlayerStats.demonSouls);
            PlayerPrefs.Reload();
            Assert.Equal(100, PlayerPrefs.GetInt("Demon Souls"));
            Do("key Alpha2");
            Assert.Equal(0, PlayerStats.demonSouls);
            Assert.Equal(0, PlayerStats.fireballLevel);
        }

        [Fact]
        public void ChoosingADefensiveSpellSelectsOnlyIt()
        {
            // A saved defensive spell of 2 preselects Gravity Well; clicking Drain stores 3,
            // deselects the other three, and shows Drain on the floor HUD after Enter Tower.
            PlayerStats.defensiveSpell = 2;
            OpenShop(0);
            Assert.Equal("Selected Outline", Outline("Gravity Well"));
            Assert.Equal("Unselected Outline", Outline("Blink"));
            Do("click Drain");
            Assert.Equal(3, PlayerStats.defensiveSpell);
            Assert.Equal("Selected Outline", Outline("Drain"));
            foreach (string other in new[] { "Blink", "Barrier", "Gravity Well" })
                Assert.Equal("Unselected Outline", Outline(other));
            Do("click Enter Tower", "wait 1.2");
            Assert.Equal("Drain", Find<Text>("Defensive Spell").text);
        }

        [Fact]
        public void EnterTowerFadesThenLoadsTheFirstFloor()
        {
            // The shop fades in like the menu; after Enter Tower the shop scene remains at 0.5 s
            // and Floor 1 is loaded by 1.1 s.
            OpenShop(0);
            SpriteRenderer fade = Find<SpriteRenderer>("Fade");
            Assert.True(fade.color.a > 0.95f);
            Do("wait 1.6");
            Assert.False(fade.gameObject.activeSelf);
            Do("click Enter Tower", "wait 0.5");
            Assert.Equal("Upgrade Scene", Scene);
            Do("wait 0.6");
            Assert.Equal("Floor 1", Scene);
        }
    }
}
