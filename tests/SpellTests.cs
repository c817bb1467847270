/*
 * Checks the player's three attack spells in play on an emptied first floor. Each test writes
 * spell levels and upgrade flags into the static PlayerStats, builds the floor through Floor and
 * places melee enemies with Spawn. It then drives input and time through Do and asserts on enemy
 * health, status timers, spawned objects, played sounds and cooldown icons. Because PlayerStats is
 * static, flags are switched off again between sections that must not see them.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SpellTests : GameTest
    {
        /// <summary>
        /// Enemy kind passed on by the one-argument Spawn, so every enemy spawned here is of this
        /// kind.
        /// </summary>
        const int Melee = 0;

        /// <summary>Floor 1 at the given spell levels, without its spawned enemies and with help dismissed.</summary>
        static AttackSpellController Floor(int fireball = 0, int thunderbolt = 0, int frostLance = 0)
        {
            // Written before EmptyFloor runs, so the new floor starts at these levels; passing
            // nothing sets all three to 0.
            PlayerStats.fireballLevel = fireball;
            PlayerStats.thunderboltLevel = thunderbolt;
            PlayerStats.frostLanceLevel = frostLance;
            return EmptyFloor().GetComponent<AttackSpellController>();
        }

        static EnemyController Spawn(Vector3 at) { return Spawn(Melee, at); }

        /// <summary>
        /// Matches exact names, so spawned copies must be looked up with their "(Clone)" suffix.
        /// </summary>
        static int Count(string name) { return Count(g => g.name == name); }

        [Fact]
        public void LeftClickCastsTheSelectedSpellAndEAndQCycle()
        {
            Floor();
            // The first click casts, since Fireball is the spell selected at the start.
            Do("mouse 0");
            GameObject first = Find("Fireball(Clone)");
            // The immediate click and the one 0.5 s later both fall inside the cooldown, so only
            // the first ball exists.
            Do("mouse 0", "wait 0.5", "mouse 0");
            Assert.Equal(1, Count("Fireball(Clone)"));
            // At 1.1 s after the first cast a new ball is allowed, and by then the first has been
            // destroyed.
            Do("wait 0.6", "mouse 0");
            Assert.Equal(1, Count("Fireball(Clone)"));
            Assert.True(first == null);

            // The order runs Fireball, Thunderbolt, Frost Lance: E steps forward, two Q presses go
            // back through Fireball and wrap to Frost Lance, and E wraps forward to Fireball.
            Do("key E");
            Assert.NotNull(Find("Thunderbolt Highlight"));
            Assert.Null(Find("Fireball Highlight"));
            Do("key Q", "key Q");
            Assert.NotNull(Find("Frost Lance Highlight"));
            Do("key E");
            Assert.NotNull(Find("Fireball Highlight"));

            // The cooldown is over here, yet a click after Escape casts nothing.
            Do("wait 1.2", "key Escape", "mouse 0");
            Assert.Equal(0, Count("Fireball(Clone)"));
        }

        [Fact]
        public void FireballFliesAndBlastsEnemiesNearTheContact()
        {
            Floor(fireball: 3);
            // The first enemy sits in the ball's path, the second is 3 units beside it and the
            // third 6 units away, so the blast reaches past 3 units but not out to 6.
            EnemyController near = Spawn(new Vector3(0, 0, 12));
            EnemyController beside = Spawn(new Vector3(3, 0, 12));
            EnemyController far = Spawn(new Vector3(-6, 0, 12));
            Do("mouse 0");
            Transform ball = Find("Fireball(Clone)").transform;
            // The ball starts at height 1.7 just ahead of the caster and moves along +z at 20
            // units/s, so it reaches z 12 in about 0.6 s.
            Assert.Equal(1.7f, ball.position.y, 2);
            Assert.InRange(ball.position.z, 0.08f, 0.5f);
            Assert.Equal(20f, ball.GetComponent<Rigidbody>().velocity.z, 2);
            Do("wait 0.6");
            Assert.True(ball == null);
            // At level 3 both enemies in range lose 31 of their starting 100 health.
            Assert.Equal(100 - 31, near.health);
            Assert.Equal(100 - 31, beside.health);
            Assert.Equal(100, far.health);
            Assert.NotNull(Find("Fireball Explosion(Clone)"));
            Do("wait 1.1");
            Assert.Null(Find("Fireball Explosion(Clone)"));
        }

        [Fact]
        public void FireballUpgradesBurnNapalmPyromaniacAndSplash()
        {
            Floor(fireball: 5);
            EnemyController burning = Spawn(new Vector3(0, 0, 12));
            Do("mouse 0", "wait 0.7");
            // At level 5 the hit leaves a burn lasting 1 to 2 s.
            Assert.InRange(burning.burnTime, 1, 2);
            Object.Destroy(burning.gameObject);

            // With napalm on, the hit sets no burn but leaves one Napalm patch, which takes 16 to
            // 22 health over 2 s and is then gone.
            PlayerStats.isNapalm = true;
            EnemyController patched = Spawn(new Vector3(0, 0, 12));
            // The extra 0.4 s clears the cooldown: 0.7 + 0.4 = 1.1 s since the last cast.
            Do("wait 0.4", "mouse 0", "wait 0.7");
            Assert.Equal(0f, patched.burnTime);
            Assert.Equal(1, Count("Napalm(Clone)"));
            float afterHit = patched.health;
            Do("wait 2");
            Assert.InRange(afterHit - patched.health, 16, 22);
            Assert.Equal(0, Count("Napalm(Clone)"));
            Object.Destroy(patched.gameObject);
            PlayerStats.isNapalm = false;

            // A fresh floor at level 10; one cast hitting two enemies sets pyroBuff to 10.
            AttackSpellController spells = Floor(fireball: 10);
            PlayerStats.isPyromaniac = true;
            Spawn(new Vector3(0, 0, 12));
            Spawn(new Vector3(2, 0, 12));
            Do("mouse 0", "wait 0.7");
            Assert.Equal(10, spells.pyroBuff);
            // The enemies are removed and 0.5 s more passes, so the next cast is off cooldown.
            foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(e);
            Do("wait 0.5");

            PlayerStats.isPyromaniac = false;
            EnemyController hit = Spawn(new Vector3(0, 0, 12));
            EnemyController splashed = Spawn(new Vector3(-7, 0, 14));
            // With pyroBuff zeroed, level 10 alone deals 45 to the enemy hit and 22 to the one 7
            // units across and 2 units further back.
            Build.Set(spells, ("pyroBuff", 0));
            Do("mouse 0", "wait 0.7");
            Assert.Equal(100 - 45, hit.health);
            Assert.Equal(100 - 22, splashed.health);
        }

        [Fact]
        public void ThunderboltStrikesTheEnemyInSightAndShowsTheBolt()
        {
            Floor();
            EnemyController enemy = Spawn(new Vector3(0, 0, 12));
            // E selects Thunderbolt; at base level it takes 15 at once, and the LightningBolt
            // visual is gone within 0.35 s.
            Do("key E", "mouse 0");
            Assert.Equal(85, enemy.health);
            Assert.NotNull(Find("LightningBolt"));
            Do("wait 0.35");
            Assert.Null(Find("LightningBolt"));
        }

        [Fact]
        public void ThunderboltUpgrades()
        {
            // With killer shock at level 5 a single strike takes 40.
            PlayerStats.isKillerShock = true;
            Floor(thunderbolt: 5);
            EnemyController enemy = Spawn(new Vector3(0, 0, 12));
            Do("key E", "mouse 0");
            Assert.Equal(60, enemy.health);
            Object.Destroy(enemy.gameObject);

            PlayerStats.isKillerShock = false;
            EnemyController target = Spawn(new Vector3(0, 0, 12));
            EnemyController neighbour = Spawn(new Vector3(3, 0, 12));
            // Of three strikes 0.4 s apart, the first two leave the neighbour unstunned and the
            // third stuns it for about 1 s.
            Do("wait 0.4", "mouse 0", "wait 0.4", "mouse 0");
            Assert.Equal(0f, neighbour.stunTime);
            Do("wait 0.4", "mouse 0");
            Assert.Equal(1f, neighbour.stunTime, 1);
            Object.Destroy(target.gameObject);
            Object.Destroy(neighbour.gameObject);

            PlayerStats.isSkySplitter = true;
            AttackSpellController spells = Floor(thunderbolt: 10);
            EnemyController giant = Spawn(new Vector3(0, 0, 12));
            // One frame passes before the health is raised to 100000.
            Engine.Step();
            giant.health = 100000;
            // At charge 19 the next cast still deals only 15; the cast after it takes at least
            // 9999 and resets the charge to 0.
            spells.skySplitterCharge = 19;
            Do("key E", "mouse 0");
            Assert.Equal(100000 - 15, giant.health);
            Do("wait 0.4", "mouse 0");
            Assert.True(giant.health < 100000 - 9999);
            Assert.Equal(0, spells.skySplitterCharge);

            PlayerStats.isSkySplitter = false;
            Floor(thunderbolt: 20);
            // Made before the enemies, so RaycastAll, which keeps the colliders' order, lists the wall first.
            Build.Add<BoxCollider>(Build.Make("Wall", null, new Vector3(0, 1, 15)), ("size", new Vector3(2, 4, 0.5f)));
            // At level 20 the bolt hits the enemies at z 9 and z 13 but not the one behind the
            // wall at z 15.
            EnemyController front = Spawn(new Vector3(0, 0, 9));
            EnemyController back = Spawn(new Vector3(0, 0, 13));
            EnemyController beyond = Spawn(new Vector3(0, 0, 17));
            Do("key E", "mouse 0");
            Assert.Equal(85, front.health);
            Assert.Equal(85, back.health);
            Assert.Equal(100, beyond.health);
        }

        [Fact]
        public void FrostLanceSweepsHitsEachEnemyOnceAndRemovesItself()
        {
            Floor(frostLance: 3);
            EnemyController enemy = Spawn(new Vector3(0, 0, 2));
            // Cleared so only this cast's sounds are compared.
            AudioSource.Played.Clear();
            Do("key Q", "mouse 0");
            Assert.Equal(100 - 24, enemy.health);
            // Level 3 deals 24 once, pushes the enemy forward faster than 5 units/s without
            // slowing it, plays three Frost Lance sounds within 0.1 s and is gone after 0.7 s.
            Assert.True(enemy.GetComponent<Rigidbody>().velocity.z > 5);
            Assert.Equal(0f, enemy.slowTime);
            Do("wait 0.1");
            Assert.Equal(new[] { "Frost Lance", "Frost Lance", "Frost Lance" }, AudioSource.Played);
            Do("wait 0.6");
            Assert.Null(Find("Frost Lance(Clone)"));
        }

        [Fact]
        public void FrostLanceUpgrades()
        {
            Floor(frostLance: 5);
            EnemyController slowed = Spawn(new Vector3(0, 0, 2));
            Do("key Q", "mouse 0");
            // At level 5 the lance slows for about 2 s and deals 27.
            Assert.Equal(2f, slowed.slowTime, 1);
            Assert.Equal(100 - 27, slowed.health);
            Object.Destroy(slowed.gameObject);

            // Snowflake spears add 5 damage and leave no slow; the 0.8 s wait clears the cooldown.
            PlayerStats.isSnowflakeSpears = true;
            Do("wait 0.8");
            EnemyController speared = Spawn(new Vector3(0, 0, 2));
            Do("mouse 0");
            Assert.Equal(100 - 27 - 5, speared.health);
            Assert.Equal(0f, speared.slowTime);
            PlayerStats.isSnowflakeSpears = false;

            PlayerStats.isBlizzardBallet = true;
            AttackSpellController spells = Floor(frostLance: 10);
            Spawn(new Vector3(0, 0, 2));
            Do("key Q", "mouse 0");
            // At level 10 blizzard ballet gives a buff of 10 lasting about 2 s, and casting
            // Thunderbolt afterwards clears it.
            Assert.Equal(10, spells.blizzardBuff);
            Assert.Equal(2f, spells.blizzardTime, 1);
            Do("wait 0.8", "key E", "mouse 0");
            Assert.Equal(0, spells.blizzardBuff);
        }

        [Fact]
        public void CooldownIconsFillAndDrainOverEachCooldown()
        {
            // Defensive spell 3 shows the Drain Icon on both images, with a vertical fill on the
            // cooldown image.
            PlayerStats.defensiveSpell = 3;
            Floor(thunderbolt: 4);
            Image fire = Find<Image>("Fireball Cooldown"), thunder = Find<Image>("Thunderbolt Cooldown");
            Image defensive = Find<Image>("Defensive Cooldown");
            Assert.Equal("Drain Icon", Find<Image>("Defensive Spell Icon").sprite.name);
            Assert.Equal("Drain Icon", defensive.sprite.name);
            Assert.Equal(Image.FillMethod.Vertical, defensive.fillMethod);
            Do("mouse 0", "wait 0.5");
            // Icons fill with elapsed cooldown: about half 0.5 s after a Fireball cast, and back
            // to 0 once it ends at 1.05 s.
            Assert.InRange(fire.fillAmount, 0.45f, 0.55f);
            Do("wait 0.55", "key E", "mouse 0", "wait 0.2");
            Assert.Equal(0f, fire.fillAmount);
            // Thunderbolt at level 4 is 0.4 to 0.55 full 0.2 s after the cast.
            Assert.InRange(thunder.fillAmount, 0.4f, 0.55f);
            // The defensive animation is started directly on the canvas manager and is about half
            // drained after 3 s.
            Find<SpellUICooldownManager>("Level Canvas").StartDefensiveSpellAnimation();
            Do("wait 3");
            Assert.InRange(defensive.fillAmount, 0.45f, 0.55f);
        }
    }
}
