// The Upgrade Scene: the shop's spell icons and upgrade buttons, the spell info panel, the
// defensive spell choice and the way into the tower.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] Descriptions =
        {
            "Hurls a ball of fire that explodes on impact, hurting every enemy near the blast.",
            "Strikes the enemy in your sights with lightning.",
            "Sweeps a wall of ice spears in front of you, hurting and pushing back each enemy.",
            "Dashes you forward.",
            "Raises a shield in front of you that stops enemy fire.",
            "Opens a well that pulls enemies toward it.",
            "Sends an orb that drains an enemy's health into yours.",
        };

        static Renderer Outline(GameObject icon, Material material)
        {
            GameObject outline = Make(icon.name + " Outline", icon, null, true);
            MeshRenderer r = outline.AddComponent<MeshRenderer>();
            r.sharedMaterial = material;
            return r;
        }

        static Material OutlineMaterial(string name, Color color)
        {
            Material m = Material(name);
            m.SetColor("_OutlineColor", color);
            return m;
        }

        static UpgradeButton SpellIcon(GameObject canvas, string name, UpgradeButton.UpgradeType type, int[] costs, SpellInfoManager info, Material[] materials)
        {
            GameObject icon = Make(name, canvas, null, true);
            Add<Image>(icon);
            Renderer outline = Outline(icon, materials[0]);
            GameObject upgrade = Make(name + " Upgrade", icon, null, true);
            Add<Image>(upgrade);
            UpgradeButton button = Add<UpgradeButton>(icon,
                ("upgradeType", type), ("outlineEffect", outline), ("upgradeButton", upgrade), ("selectAnimCurve", Curve()),
                ("unselectedSpellIconMaterial", materials[0]), ("selectedSpellIconMaterial", materials[1]),
                ("selectedSpellIconMaterialRainbow", materials[2]),
                ("spellLevelText", Text(name + " Level", icon, "0")), ("spellUpgradeCostText", Text(name + " Cost", icon)),
                ("upgradeCostsArray", costs));
            Button(icon, button.SpellIconClicked);
            Hover(icon, () => { button.ScaleUpIconButton(); info.ShowSpellInfo((int)type); }, () => { button.ScaleDownIconButton(); info.HideSpellInfo(); });
            Button(upgrade, button.UpgradeButtonClicked);
            Hover(upgrade, button.ScaleUpUpgradeButton, button.ScaleDownUpgradeButton);
            return button;
        }

        static DefensiveSpellButton DefensiveIcon(GameObject canvas, string name, DefensiveSpellButton.DefensiveSpellType type, SpellInfoManager info, Material[] materials)
        {
            GameObject icon = Make(name, canvas, null, true);
            Add<Image>(icon);
            DefensiveSpellButton button = Add<DefensiveSpellButton>(icon,
                ("selectAnimCurve", Curve()), ("outlineEffect", Outline(icon, materials[0])), ("defSpellType", type),
                ("unselectedSpellIconMaterial", materials[0]), ("selectedSpellIconMaterial", materials[1]));
            Button(icon, button.DefSpellButtonClicked);
            Hover(icon, () => { button.ScaleUpIconButton(); info.ShowSpellInfo(3 + (int)type); }, () => { button.ScaleDownIconButton(); info.HideSpellInfo(); });
            return button;
        }

        public static void UpgradeScene()
        {
            GameObject cam = Camera();
            GameObject canvas = Make("Canvas", null, null, true);
            Material[] materials =
            {
                OutlineMaterial("Unselected Outline", new Color(0.2f, 0.2f, 0.2f)),
                OutlineMaterial("Selected Outline", new Color(1f, 0.8f, 0.2f)),
                OutlineMaterial("Rainbow Outline", new Color(1f, 1f, 1f)),
            };

            TextMeshProUGUI Tmp(string name) { return Add<TextMeshProUGUI>(Make(name, canvas, null, true)); }
            SpellInfoManager info = Add<SpellInfoManager>(Make("Spell Info"),
                ("spellNameText", Tmp("Spell Name")), ("spellDescriptionText", Tmp("Spell Description")),
                ("currentDamage", Tmp("Current Damage")), ("nextUpDamage", Tmp("Next Damage")),
                ("currentCooldown", Tmp("Current Cooldown")), ("nextCooldown", Tmp("Next Cooldown")),
                ("fireBallSpellDescription", Descriptions[0]), ("thunderboltSpellDescription", Descriptions[1]),
                ("frostLanceSpellDescription", Descriptions[2]), ("blinkSpellDescription", Descriptions[3]),
                ("barrierSpellDescription", Descriptions[4]), ("gravityWellSpellDescription", Descriptions[5]),
                ("drainSpellDescription", Descriptions[6]));

            int[] costs = { 10, 20, 40, 60, 80, 100, 130, 160, 200, 250 };
            UpgradeButton fireball = SpellIcon(canvas, "Fireball", UpgradeButton.UpgradeType.FireBall, costs, info, materials);
            UpgradeButton thunderbolt = SpellIcon(canvas, "Thunderbolt", UpgradeButton.UpgradeType.ThunderBolt, costs, info, materials);
            UpgradeButton frostLance = SpellIcon(canvas, "Frost Lance", UpgradeButton.UpgradeType.FrostLance, costs, info, materials);
            Add<UpgradeButtonsManager>(Make("Upgrade Buttons Manager"), ("demonSoulsText", Tmp("Souls")), ("spellInfoManager", info),
                ("fireballUpgradeButton", fireball), ("thunderboltUpgradeButton", thunderbolt), ("frostLanceUpgradeButton", frostLance));

            // The buttons come before their manager, so each has its scales ready when the manager selects one.
            DefensiveSpellButton blink = DefensiveIcon(canvas, "Blink", DefensiveSpellButton.DefensiveSpellType.Blink, info, materials);
            DefensiveSpellButton barrier = DefensiveIcon(canvas, "Barrier", DefensiveSpellButton.DefensiveSpellType.Barrier, info, materials);
            DefensiveSpellButton well = DefensiveIcon(canvas, "Gravity Well", DefensiveSpellButton.DefensiveSpellType.GravityWell, info, materials);
            DefensiveSpellButton drain = DefensiveIcon(canvas, "Drain", DefensiveSpellButton.DefensiveSpellType.Drain, info, materials);
            Add<DefSpellButtonsManager>(Make("Defensive Buttons Manager"),
                ("blinkButton", blink), ("barrierButton", barrier), ("gravityWellButton", well), ("drainButton", drain));

            GameObject fade = Make("Fade", cam, new Vector3(0, 0, 0.5f));
            SceneChanger changer = Add<SceneChanger>(Make("Scene Changer"), ("fadeToBlackSprite", Add<SpriteRenderer>(fade)));
            Button(Text("Enter Tower", canvas, "Enter Tower").gameObject, () => changer.ChangeScene(2));
        }
    }
}
