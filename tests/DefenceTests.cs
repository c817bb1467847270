/*
 * Checks the four defensive spells by driving the game with scripted steps passed to Do, such as
 * "mouse 1" clicks, "wait" seconds and "look" turns, and then checking clones found by name,
 * positions, sounds, health and UI. PlayerStats.defensiveSpell picks the spell: 0 is Blink, 1
 * Barrier, 2 Gravity Well and 3 Drain, going by each test's checks. Each test calls Floor to set
 * that choice and build an empty floor. A test may call Floor again to start over with a new
 * spell.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class DefenceTests : GameTest
    {
        /// <summary>
        /// Sets the spell before EmptyFloor so the floor is built with that choice, and hands back
        /// the Transform the tests use as the player.
        /// </summary>
        static Transform Floor(int spell)
        {
            PlayerStats.defensiveSpell = spell;
            return EmptyFloor();
        }

        [Fact]
        public void RightClickCastsOnlyTheChosenSpellOncePerCooldown()
        {
            Transform player = Floor(1);
            Assert.Equal("Barrier", Find<Text>("Defensive Spell").text);
            Do("mouse 1", "wait 0.1");
            Assert.NotNull(Find("Barrier Shield(Clone)"));
            Assert.Null(Find("Gravity Well(Clone)"));
            Assert.Null(Find("Drain Orb(Clone)"));
            Assert.Equal(0f, player.position.z, 2);
            Assert.True(Find<Image>("Defensive Cooldown").fillAmount > 0.95f);
            // The click at about 6.6 s gives no shield, so the cooldown lasts longer than that,
            // and the first shield is already gone. The click at about 10.2 s gives a new shield,
            // so the cooldown ends before then.
            Do("wait 6.5", "mouse 1", "wait 0.1");
            Assert.Null(Find("Barrier Shield(Clone)"));
            Do("wait 3.5", "mouse 1", "wait 0.1");
            Assert.NotNull(Find("Barrier Shield(Clone)"));

            // Building the floor again with spell 3 must update the label, so it is read fresh
            // after each Floor call.
            Floor(3);
            Assert.Equal("Drain", Find<Text>("Defensive Spell").text);
        }

        [Fact]
        public void BlinkDashesForwardUnlessSomethingIsInTheWay()
        {
            Transform player = Floor(0);
            AudioSource.Played.Clear();
            Do("mouse 1", "wait 0.5");
            // Blink moves the player about 5 units along z in the first 0.5 s and reaches about 10
            // by 1.1 s, when its particles are gone.
            Assert.InRange(player.position.z, 4.5f, 5.5f);
            Assert.Contains("Blink", AudioSource.Played);
            Assert.NotNull(Find("Blink Particles(Clone)"));
            Do("wait 0.6");
            Assert.InRange(player.position.z, 9.5f, 10.5f);
            Assert.Null(Find("Blink Particles(Clone)"));
            // A click about 2.1 s after the first blink leaves z near 10, so Blink is still
            // cooling down then.
            Do("wait 1", "mouse 1", "wait 0.5");
            Assert.InRange(player.position.z, 9.5f, 10.5f);

            player = Floor(0);
            // A crate at z 5 on the path makes the blink stop short, between z 3 and 3.9, and the
            // player then stays there.
            Build.Add<BoxCollider>(Build.Make("Crate", null, new Vector3(0, 1, 5)));
            Do("wait 0.1", "mouse 1", "wait 0.6");
            Assert.InRange(player.position.z, 3, 3.9f);
            float stop = player.position.z;
            Do("wait 0.5");
            Assert.Equal(stop, player.position.z, 2);
            // This click comes about 4.6 s after the blink at the crate, and the player still does
            // not move.
            Do("wait 4", "mouse 1", "wait 0.3");
            Assert.Equal(stop, player.position.z, 2);

            player = Floor(0);
            // Two 0.2-unit crates sit just left and right of centre at z 1. Moving the left one
            // away comes inside the cooldown seen above, so the final check still shows the player
            // near z 0.
            GameObject left = Build.Make("Left Crate", null, new Vector3(-0.2f, 1.2f, 1));
            Build.Add<BoxCollider>(left, ("size", new Vector3(0.2f, 0.2f, 0.2f)));
            Build.Add<BoxCollider>(Build.Make("Right Crate", null, new Vector3(0.2f, 1.2f, 1)), ("size", new Vector3(0.2f, 0.2f, 0.2f)));
            Do("wait 0.1", "mouse 1", "wait 0.1");
            left.transform.position = new Vector3(-0.2f, 1.2f, 8);
            Do("wait 0.1", "mouse 1", "wait 0.3");
            Assert.Equal(0f, player.position.z, 1);
        }

        [Fact]
        public void BarrierGrowsGlowsThenBreaks()
        {
            Floor(1);
            Spawn(1, new Vector3(0, 0, 9), 180);
            Do("wait 0.1");
            AudioSource.Played.Clear();
            Do("mouse 1");
            GameObject shield = Find("Barrier Shield(Clone)");
            // The shield appears on the same frame as the click, 2 units ahead of the player at
            // height 1.
            Assert.Equal(new Vector3(0, 1, 2), shield.transform.position);
            Assert.Equal(new[] { "Barrier" }, AudioSource.Played);
            Light light = shield.GetComponentInChildren<Light>();
            Do("wait 1.6");
            Assert.Equal(1.2f, shield.transform.localScale.x, 3);
            Assert.Equal(0.38f, light.intensity, 3);

            float reached = float.NaN;
            // Steps frames one at a time and keeps the last z of the enemy fireball. It must stop
            // between 2 and 4, near the shield at z 2, and the player keeps all 100 health.
            for (int frame = 0; frame < 180; frame++)
            {
                Engine.Step();
                GameObject fireball = Find("Enemy Fireball(Clone)");
                if (fireball != null) reached = fireball.transform.position.z;
            }
            Assert.InRange(reached, 2, 4);
            Assert.Equal(100, PlayerManager.health);
            // The shield shrinks and dims first, then the break effect appears about 1 s later,
            // and the shield object is destroyed 0.5 s after that.
            Do("wait 0.7");
            Assert.True(shield.transform.localScale.x < 1.2f);
            Assert.True(light.intensity < 0.38f);
            Assert.Null(Find("Barrier Break(Clone)"));
            Do("wait 0.3");
            Assert.NotNull(Find("Barrier Break(Clone)"));
            Do("wait 0.5");
            Assert.True(shield == null);
        }

        [Fact]
        public void GravityWellPullsNearbyBodiesButNotThePlayer()
        {
            Transform player = Floor(2);
            EnemyController enemy = Spawn(2, new Vector3(3, 0, 2), 0);
            // Aiming 40 degrees down puts the well between z 1.5 and 2.5. The enemy at x 3 is then
            // pulled toward negative x, while the player's z velocity stays near 0.
            Do("wait 0.1", "look 0 -40", "mouse 1");
            GameObject well = Find("Gravity Well(Clone)");
            Assert.InRange(well.transform.position.z, 1.5f, 2.5f);
            Assert.NotNull(Find("Gravity Well Particles(Clone)"));
            Do("wait 0.35");
            Vector3 pull = enemy.GetComponent<Rigidbody>().velocity;
            Assert.True(pull.x < -1);
            Assert.Equal(0f, player.GetComponent<Rigidbody>().velocity.z, 2);
            Do("wait 2.8");
            Assert.True(well.transform.localScale.x < 1);
            Do("wait 1");
            Assert.True(well == null);
            Do("wait 1");
            Assert.Null(Find("Gravity Well Particles(Clone)"));

            Floor(2);
            // Looking up gives no well, and turning back down gives one, so the cast depends on
            // where the player aims.
            Do("look 0 80", "mouse 1", "wait 0.1");
            Assert.Null(Find("Gravity Well(Clone)"));
            Do("look 0 -160", "mouse 1", "wait 0.1");
            Assert.NotNull(Find("Gravity Well(Clone)"));
        }

        [Fact]
        public void DrainOrbTakesATenthOfTheEnemysHealthIntoThePlayer()
        {
            // Health is set before Floor so the player starts at 50. The drain takes 10 from the
            // enemy's 100, leaving 90, and adds them to the player: 50 + 10 = 60. That shows as a
            // 0.6 health bar, so full health is 100.
            PlayerStats.health = 50;
            Floor(3);
            EnemyController enemy = Spawn(0, new Vector3(0, 0, 12), 0);
            Do("wait 0.1", "look 0 -6");
            AudioSource.Played.Clear();
            Do("mouse 1");
            Assert.NotNull(Find("Drain Orb(Clone)"));
            Do("wait 2.5");
            Assert.Equal(90, enemy.health);
            Assert.Equal(60, PlayerManager.health);
            Assert.Contains("Heal", AudioSource.Played);
            Assert.True(Find<ParticleSystem>("Health Particles").isPlaying);
            Do("wait 0.6");
            Assert.Equal(0.6f, Find<Image>("Health Bar").fillAmount, 2);
            Assert.Null(Find("Drain Orb(Clone)"));
        }
    }
}
