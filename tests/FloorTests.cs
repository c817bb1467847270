/*
 * Exercises the player on floor 1: walking, looking and jumping, the health bar and game over, the
 * health testing key, the pause menu, the help panel, and the key and exit flow between floors. It
 * also checks how TerrainSurface samples terrain layers. Keys are held through host commands for
 * set times. Results are read from transforms, UI components, the active scene name and
 * PlayerStats, whose saved data the GameTest constructor wipes before each test.
 */
using System.Linq;
using Example;
using TheFirstPerson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class FloorTests : GameTest
    {
        /// <summary>
        /// Fill of the HUD health bar; health 80 reads as 0.8, so the fill is health over 100.
        /// </summary>
        static float Bar { get { return Find<Image>("Health Bar").fillAmount; } }

        [Fact]
        public void WalkingLookingAndJumping()
        {
            Load(2);
            Transform player = Find("Player").transform;
            // One second of W moves about 5 units; half a second each of D, S and A then brings x
            // back to 0 and takes 2.5 off z.
            Do("key W 1");
            Assert.InRange(player.position.z, 4.8f, 5.2f);
            Do("key D 0.5", "key S 0.5", "key A 0.5");
            Assert.InRange(player.position.x, -0.1f, 0.1f);
            Assert.InRange(player.position.z, 2.3f, 2.7f);
            // look takes yaw then pitch: yaw 90 turns the body to +x, and pitch 30 tilts only the
            // camera upward.
            Do("look 90 0");
            Assert.Equal(1f, player.forward.x, 2);
            Do("look 0 30");
            Assert.True(Find("Player Camera").transform.forward.y > 0.4f);

            // Clearing the sound list lets the test expect exactly two Jump sounds for two jumps,
            // with the player back at y 0 within 1.7 s of leaving the ground.
            AudioSource.Played.Clear();
            Do("key Space", "wait 0.2");
            Assert.True(player.position.y > 0.5f);
            Do("wait 1.5");
            Assert.Equal(0f, player.position.y, 1);
            Do("key Space", "wait 1.5");
            Assert.Equal(new[] { "Jump", "Jump" }, AudioSource.Played);
        }

        [Fact]
        public void HealthBarFollowsDamageAndHealingAndZeroEndsTheRun()
        {
            // Stats set before the load carry into the floor: 80 health fills the bar to 0.8 and
            // 35 souls appear in Coins.
            PlayerStats.health = 80;
            PlayerStats.demonSouls = 35;
            Load(2);
            Assert.Equal("35", Find<Text>("Coins").text);
            Assert.Equal(0.8f, Bar, 3);
            PlayerManager player = Find<PlayerManager>("Player");
            // 30 damage drains the bar over time: partly after 0.25 s and down to 0.5 by 0.55 s;
            // healing 20 refills it to 0.7 in the same way.
            player.TakeDamage(30);
            Do("wait 0.25");
            Assert.InRange(Bar, 0.51f, 0.79f);
            Do("wait 0.3");
            Assert.Equal(0.5f, Bar, 3);
            player.AddHealth(20);
            Do("wait 0.6");
            Assert.Equal(0.7f, Bar, 3);

            // After saving, reaching zero health loads Gameover within 0.1 s and resets souls,
            // health, the defensive spell and napalm in memory; reloading prefs shows the saved
            // souls cleared as well.
            PlayerStats.SaveData();
            PlayerStats.defensiveSpell = 2;
            PlayerStats.isNapalm = true;
            player.TakeDamage(70);
            Do("wait 0.1");
            Assert.Equal("Gameover", Scene);
            Assert.Equal(0, PlayerStats.demonSouls);
            Assert.Equal(100, PlayerStats.health);
            Assert.Equal(0, PlayerStats.defensiveSpell);
            Assert.False(PlayerStats.isNapalm);
            PlayerPrefs.Reload();
            Assert.Equal(0, PlayerPrefs.GetInt("Demon Souls"));
        }

        [Fact]
        public void HealthTestingModeLowersTheBarOnH()
        {
            Load(2);
            // The flag is set by field name, and two H presses then take the bar from full to 0.8.
            Example.Build.Set(Find<UIManager>("Level Canvas"), ("healthTestingModeEnabled", true));
            Do("key H", "wait 0.6", "key H", "wait 0.6");
            Assert.Equal(0.8f, Bar, 3);
        }

        [Fact]
        public void EscapePausesAndTheMenuLeadsOut()
        {
            Load(2);
            FPSController controller = Find<FPSController>("Player");
            // Turning shifts the book left of its rest x, and two seconds let it settle back.
            Transform book = Find("Book").transform;
            float rest = book.localPosition.x;
            Do("look 50 0");
            Assert.True(book.localPosition.x < rest);
            Do("wait 2");
            Assert.Equal(rest, book.localPosition.x, 3);

            // Escape opens the pause menu, slows time to 0.01, turns off mouse look and frees the
            // cursor; looking while paused leaves the book at rest.
            Do("key Escape");
            Assert.True(Find("Pause Menu").activeSelf);
            Assert.Equal(0.01f, Time.timeScale);
            Assert.False(controller.mouseLookEnabled);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.True(Cursor.visible);
            Do("look 50 0");
            Assert.Equal(rest, book.localPosition.x, 3);

            // A second Escape, or Resume, restores time and the locked cursor; M while paused
            // loads the menu.
            Do("key Escape");
            Assert.Null(Find("Pause Menu"));
            Assert.Equal(1f, Time.timeScale);
            Assert.True(controller.mouseLookEnabled);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

            Do("key Escape", "click Resume");
            Assert.Equal(1f, Time.timeScale);
            Do("key Escape", "key M");
            Assert.Equal("Menu", Scene);

            Load(2);
            // Q requests a quit only while the pause menu is open.
            Do("key Q");
            Assert.False(Engine.quitRequested);
            Do("key Escape", "click Main Menu", "wait 0.1");
            Assert.Equal("Menu", Scene);
            Load(2);
            Do("key Escape", "key Q");
            Assert.True(Engine.quitRequested);
        }

        [Fact]
        public void HelpHidesOnTheFirstClick()
        {
            Load(2);
            Assert.NotNull(Find("Help"));
            // The help panel stays through a second of waiting and closes on the first left click.
            Do("wait 1");
            Assert.NotNull(Find("Help"));
            Do("mouse 0");
            Assert.Null(Find("Help"));
        }

        /// <summary>
        /// Faces the player level toward the target and holds W for the distance over 5 plus 0.3 s,
        /// which at about 5 units per second arrives with margin; invariant culture keeps a decimal
        /// point in the command text whatever the machine locale.
        /// </summary>
        static void WalkTo(Transform player, Vector3 target)
        {
            Vector3 d = target - player.position;
            d.y = 0;
            player.rotation = Quaternion.LookRotation(d);
            Do("key W " + (d.magnitude / 5 + 0.3f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void KeyUnlocksTheExitAndTheExitEndsTheLevel()
        {
            Load(2);
            Image fade = Find<Image>("Fade");
            // The fade is opaque right after loading.
            Assert.True(fade.color.a > 0.95f);
            Transform player = Find("Player").transform;
            GameObject key = Find("Key(Clone)");
            // The key spawns on one of Key Spawner's child points; Skip(1) drops the spawner's own
            // transform, which GetComponentsInChildren returns first.
            Assert.Contains(key.transform.position, Find("Key Spawner").GetComponentsInChildren<Transform>().Skip(1).Select(t => t.position));
            Vector3 exit = Find("Exit").transform.position;

            // Reaching the exit without the key shows Key Required for about a second and no End
            // Level screen.
            AudioSource.Played.Clear();
            WalkTo(player, exit);
            Assert.NotNull(Find("Key Required"));
            Do("wait 1.1");
            Assert.Null(Find("Key Required"));
            Assert.Null(Find("End Level"));

            WalkTo(player, key.transform.position);
            Do("wait 0.1");
            Assert.True(key == null);
            Assert.NotNull(Find("Key Found"));
            // With the key, the exit plays Unlock once, opens End Level, disables movement, spells
            // and book sway, and shows the cursor.
            WalkTo(player, exit);
            Assert.Equal(new[] { "Unlock" }, AudioSource.Played);
            Assert.NotNull(Find("End Level"));
            Assert.False(Find<FPSController>("Player").enabled);
            Assert.False(Find<AttackSpellController>("Player").enabled);
            Assert.False(Find<BookSway>("Book").enabled);
            Assert.True(Cursor.visible);

            // Next Floor carries the current 60 health into Floor 2; isUnlocked is set directly so
            // that exit opens without a key, and Leave Tower loads the shop with health back at
            // 100.
            PlayerManager.health = 60;
            Do("click Next Floor", "wait 1.1");
            Assert.Equal("Floor 2", Scene);
            Assert.Equal(60, PlayerStats.health);

            EndLevel.isUnlocked = true;
            PlayerManager.health = 30;
            WalkTo(Find("Player").transform, exit);
            Do("click Leave Tower", "wait 1.1");
            Assert.Equal("Upgrade Scene", Scene);
            Assert.Equal(100, PlayerStats.health);
        }

        [Fact]
        public void TerrainSurfaceReadsTheHeaviestLayerUnderAPoint()
        {
            // A 4 by 4 alphamap on a 100-wide terrain at x -50 gives 25-unit cells: (30, 30) is
            // local (80, 30), cell x 3, y 1, the only cell set to 0.2 grass and 0.8 stone, so
            // stone wins; (-40, 10) falls in cell 0, 0, an even split where the first layer,
            // grass, is returned.
            Texture2D grass = new Texture2D(1, 1) { name = "Grass" }, stone = new Texture2D(1, 1) { name = "Stone" };
            TerrainData data = new TerrainData { size = new Vector3(100, 10, 100) };
            data.terrainLayers = new[] { new TerrainLayer { diffuseTexture = grass }, new TerrainLayer { diffuseTexture = stone } };
            float[,,] map = new float[4, 4, 2];
            for (int y = 0; y < 4; y++)
                for (int x = 0; x < 4; x++) { map[y, x, 0] = 0.5f; map[y, x, 1] = 0.5f; }
            map[1, 3, 0] = 0.2f;
            map[1, 3, 1] = 0.8f;
            data.SetAlphamaps(0, 0, map);
            GameObject go = new GameObject("Terrain");
            go.transform.position = new Vector3(-50, 0, 0);
            Terrain terrain = Example.Build.Add<Terrain>(go, ("terrainData", data));

            Assert.Equal(new[] { 0.2f, 0.8f }, TerrainSurface.GetTextureMix(terrain, new Vector3(30, 0, 30)));
            Assert.Same(stone, TerrainSurface.GetMainTexture(terrain, new Vector3(30, 0, 30)));
            Assert.Same(grass, TerrainSurface.GetMainTexture(terrain, new Vector3(-40, 0, 10)));
        }
    }
}
