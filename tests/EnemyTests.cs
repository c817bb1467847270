/*
 * Drives enemy behaviour on the first floor through host commands and checks transforms, health
 * and spawned objects. It covers the chase and what stops it, the three attack kinds, ailments and
 * the floating health bar, death drops, spawner placement and the wall trap. Most tests start from
 * EmptyFloor, with the player at the origin facing +z and no enemies. They add enemies with Spawn
 * by prefab index and move time forward with wait commands. Player health is shared static state,
 * so each health assertion counts the hits taken since the test began.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class EnemyTests : GameTest
    {
        /// <summary>
        /// Indices into the spawner's enemies prefab array, which Spawn instantiates, in the order
        /// melee, ranged, lobbing.
        /// </summary>
        const int Melee = 0, Ranged = 1, Lobbing = 2;

        [Fact]
        public void AnEnemyThatSeesThePlayerTurnsAndChasesToAttackRange()
        {
            EmptyFloor();
            // Yaw 90 points the enemy along +x, side-on to the player at the origin, so facing -z
            // after three seconds shows that it turned toward the player.
            EnemyController enemy = Spawn(Melee, new Vector3(0, 0, 6), 90);
            Do("wait 3");
            Assert.True(enemy.transform.forward.z < -0.8f);
            // The player stands at z 0, so the enemy's z is its distance; a value from 1.2 to 2.5
            // means it closed in from 6 and stopped short at attack range.
            float distance = enemy.transform.position.z;
            Assert.InRange(distance, 1.2f, 2.5f);
        }

        [Fact]
        public void WallsLeavingAndStunEndTheChase()
        {
            EmptyFloor();
            // A 4 by 4 wall at z 3 blocks the line from z 6 to the origin; the enemy still being
            // at z 6 after a second shows it does not chase without sight.
            GameObject wall = Build.Make("Wall", null, new Vector3(0, 1, 3));
            Build.Add<BoxCollider>(wall, ("size", new Vector3(4, 4, 0.5f)));
            EnemyController hidden = Spawn(Melee, new Vector3(0, 0, 6));
            Do("wait 1");
            Assert.Equal(6f, hidden.transform.position.z, 1);
            // Both are removed so the second enemy has a clear line and the hidden one cannot join
            // the chase.
            Object.Destroy(wall);
            Object.Destroy(hidden.gameObject);

            EnemyController stunned = Spawn(Melee, new Vector3(0, 0, 6));
            // With one second of stun the enemy holds still through 0.9 s and has moved past z 5.5
            // by 1.5 s, so the chase starts only once the stun has run out.
            stunned.stunTime = 1;
            Do("wait 0.9");
            Assert.Equal(6f, stunned.transform.position.z, 1);
            Do("wait 0.6");
            Assert.True(stunned.transform.position.z < 5.5f);

            // Holding S for 2.5 s backs the player away; the distance then exceeds 8 and the
            // enemy's z holds for a further second, so losing range ends the chase.
            Do("key S 2.5", "wait 2");
            float z = stunned.transform.position.z;
            Do("wait 1");
            Assert.True(Vector3.Distance(stunned.transform.position, Find("Player").transform.position) > 8);
            Assert.Equal(z, stunned.transform.position.z, 1);
        }

        [Fact]
        public void MeleeRangedAndLobbingAttacksHurtThePlayer()
        {
            EmptyFloor();
            // Yaw 180 faces the player, and 1.8 lies inside the melee stop range measured above;
            // one hit within 1.1 s takes health from 100 to 90.
            Spawn(Melee, new Vector3(0, 0, 1.8f), 180);
            Do("wait 1.1");
            Assert.Equal(90, PlayerManager.health);
            // The step lets the queued Destroy calls take effect before the next kind spawns, so
            // the melee enemy adds no further damage.
            foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(e);
            Engine.Step();

            Spawn(Ranged, new Vector3(0, 0, 9), 180);
            // At 2.1 s a fireball is in flight; a second later it is gone and health has fallen
            // from 90 to 80, so it hit and was removed on impact.
            Do("wait 2.1");
            Assert.NotNull(Find("Enemy Fireball(Clone)"));
            Do("wait 1");
            Assert.Null(Find("Enemy Fireball(Clone)"));
            Assert.Equal(80, PlayerManager.health);
            foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(e);
            Engine.Step();

            Spawn(Lobbing, new Vector3(0, 0, 9), 180);
            Do("wait 3.2");
            // The lob appears by 3.2 s and is above y 2 at 3.5 s, so it travels in an arc; the
            // puddle it leaves lands within 1.5 of the player's z at the origin.
            Transform lob = Find("Poison Lob(Clone)").transform;
            Do("wait 0.3");
            Assert.True(lob.position.y > 2);
            Do("wait 1.5");
            GameObject puddle = Find("Poison(Clone)");
            Assert.InRange(puddle.transform.position.z, -1.5f, 1.5f);
            // Standing in the puddle for 1.05 s costs 2 to 3 health, and the puddle is gone within
            // the next 1.5 s.
            float health = PlayerManager.health;
            Do("wait 1.05");
            Assert.InRange(health - PlayerManager.health, 2, 3);
            Do("wait 1.5");
            Assert.True(puddle == null);
        }

        [Fact]
        public void AilmentsAndTheHealthBar()
        {
            Transform player = EmptyFloor();
            EnemyController enemy = Spawn(Melee, new Vector3(0, 0, 15));
            // The step first lets the enemy start at full health; two seconds of burn then leave
            // about 80 of 100, roughly 10 per second.
            Engine.Step();
            enemy.burnTime = 2;
            Do("wait 2.1");
            Assert.InRange(enemy.health, 78, 82);
            float before = enemy.health;
            // While corrupted, TakeDamage(20) removes 22, which is 20 scaled by 1.1.
            enemy.corruptTime = 1;
            enemy.TakeDamage(20);
            Assert.Equal(before - 22, enemy.health, 2);
            // The private bar is read by field name; after one step its fill equals health over
            // 100, for example 58 health gives 0.58.
            Image bar = Build.Get<Image>(enemy, "healthBar");
            Engine.Step();
            Assert.Equal(enemy.health / 100f, bar.fillAmount, 3);

            Assert.True(bar.gameObject.activeInHierarchy);
            // The bar's canvas faces -z toward the player, and turning the player 90 degrees hides
            // the bar within 0.1 s.
            Transform canvas = bar.transform.parent;
            Assert.True(canvas.forward.z < -0.99f);
            Do("look 90 0", "wait 0.1");
            Assert.False(bar.gameObject.activeInHierarchy);

            // Moving the player to z 9 starts the chase from z 15; under slowTime the enemy's
            // speed stays between 0.9 and 1.6.
            enemy.slowTime = 10;
            player.position = new Vector3(0, 0, 9);
            Do("wait 1.5");
            Assert.InRange(enemy.GetComponent<Rigidbody>().velocity.magnitude, 0.9f, 1.6f);
        }

        [Fact]
        public void DeathDropsOneBagThatThePlayerCollects()
        {
            Transform player = EmptyFloor();
            EnemyController enemy = Spawn(Ranged, new Vector3(0, 0, 15));
            Engine.Step();
            // The second lethal hit lands on an enemy that is already dying, and the single bag
            // counted below shows that it drops nothing more.
            enemy.TakeDamage(500);
            enemy.TakeDamage(500);
            Assert.Equal("death", enemy.GetComponent<Animator>().CurrentState);
            Do("wait 0.5");
            Assert.Equal(1, Count(g => g.GetComponent<MoneyBag>() != null));
            GameObject bag = Find("Money Bag(Clone)");
            Assert.True(bag.transform.localScale.x > 10);
            // The enemy object is destroyed between 0.5 and 1.2 s after it dies.
            Do("wait 0.7");
            Assert.True(enemy == null);

            // Starting from 5 souls, standing on the bag at z 15 collects it within 0.1 s and
            // gives 20 souls, so the bag is worth 15, and the Coins text updates to match.
            PlayerStats.demonSouls = 5;
            player.position = new Vector3(0, 0, 14.8f);
            Do("wait 0.1");
            Assert.True(bag == null);
            Assert.Equal(20, PlayerStats.demonSouls);
            Assert.Equal("20", Find<Text>("Coins").text);

            // A fresh floor and enemy; 2 health and 0.3 s of burn kill it next to the player, and
            // the player still having 100 health shows the dying enemy landed no hit.
            EmptyFloor();
            EnemyController burnt = Spawn(Melee, new Vector3(0, 0, 1.8f), 180);
            Do("wait 0.5");
            burnt.health = 2;
            burnt.burnTime = 0.3f;
            Do("wait 0.3");
            Assert.Equal("death", burnt.GetComponent<Animator>().CurrentState);
            Do("wait 0.8");
            Assert.Equal(100, PlayerManager.health);
        }

        [Fact]
        public void SpawningGivesUpWhereNoPointIsFree()
        {
            Transform player = EmptyFloor();
            // The floor spawner's prefabs are reused so the test areas spawn the same melee enemy.
            GameObject[] prefabs = Build.Get<GameObject[]>(Find<EnemySpawner>("Enemy Spawner"), "enemies");
            GameObject low = Build.Make("Low Box", null, new Vector3(0, 1, 10));
            // Low Box is a trigger whose corner children sit at world y 0 and list the melee
            // prefab; Crowded Area's corner points lie inside its own solid collider, so no point
            // there is free.
            Build.Add<BoxCollider>(low, ("isTrigger", true), ("size", new Vector3(4, 2, 4)));
            Build.Make("Low Corner A", low, new Vector3(-1, -1, -1));
            Build.Make("Low Corner B", low, new Vector3(1, -1, 1));
            Build.Add<SpawnBoxEnemyCount>(low, ("maxEnemies", 2), ("enemies", new[] { prefabs[Melee] }));
            GameObject crowded = Build.Make("Crowded Area", null, new Vector3(-10, 0, 10));
            Build.Add<BoxCollider>(crowded, ("size", new Vector3(4, 4, 4)));
            Build.Make("Crowded Corner A", crowded, new Vector3(-1, 0, -1));
            Build.Make("Crowded Corner B", crowded, new Vector3(1, 0, 1));
            Build.Add<SpawnBoxEnemyCount>(crowded, ("maxEnemies", 2), ("enemies", new GameObject[0]));
            Build.Add<EnemySpawner>(Build.Make("Crowded Spawner"), ("enemies", prefabs), ("spawnAreas", new[] { crowded }));

            // The step runs on a task that may take at most ten seconds, so an endless search for
            // a free point fails the assertion instead of hanging the run.
            System.Threading.Tasks.Task spawning = System.Threading.Tasks.Task.Run(() =>
            {
                Engine.Step();
                player.position = new Vector3(0, 0, 10);
                Do("wait 0.1");
            });
            Assert.True(spawning.Wait(10000));
            Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        }

        [Fact]
        public void SpawningFillsTheAreasAndTheAmbushRoomOnce()
        {
            Load(2);
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            // Floor 1 starts with four enemies placed 10 to 18 units from the centre in x on
            // either side, and the health changer lists max health 100, 80 and 60.
            Assert.Equal(4, enemies.Length);
            Assert.All(enemies, e => Assert.InRange(System.Math.Abs(e.transform.position.x), 10, 18));
            Assert.Equal(new[] { 100, 80, 60 }, Build.Get<Enemy[]>(Find<EnemyHealthChanger>("Enemy Health Changer"), "enemies").Select(e => e.maxHealth));

            Transform player = Find("Player").transform;
            // Entering the area at (-14, 14) adds three enemies; leaving and coming back keeps the
            // count at seven, so the ambush fires only once.
            player.position = new Vector3(-14, 0, 14);
            Do("wait 0.1");
            Assert.Equal(7, GameObject.FindGameObjectsWithTag("Enemy").Length);
            player.position = Vector3.zero;
            Do("wait 0.1");
            player.position = new Vector3(-14, 0, 14);
            Do("wait 0.1");
            Assert.Equal(7, GameObject.FindGameObjectsWithTag("Enemy").Length);

            // Only ranged enemies at z 9 or beyond survive, leaving a shooter out of melee range.
            foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy"))
                if (e.name != "Ranged Enemy(Clone)" || e.transform.position.z < 9) Object.Destroy(e);
            Do("wait 0.1");
            Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
            // Console output is captured for five seconds to read the damage log line, and the
            // original writer is put back before asserting.
            TextWriter output = System.Console.Out;
            StringWriter log = new StringWriter();
            System.Console.SetOut(log);
            Do("wait 5");
            System.Console.SetOut(output);
            Assert.Contains("Player took 10 damage.", log.ToString());
            Assert.True(Find<Image>("Health Bar").fillAmount < 1);

            // On the next build index the same enemy types carry 150, 120 and 90, which is 1.5
            // times the floor 1 values.
            Load(3);
            Assert.Equal(new[] { 150, 120, 90 }, Build.Get<Enemy[]>(Find<EnemyHealthChanger>("Enemy Health Changer"), "enemies").Select(e => e.maxHealth));
        }

        [Fact]
        public void TheTrapFiresEveryThreeSecondsAndItsBoltBreaksOnImpact()
        {
            EmptyFloor();
            // The first bolt appears between 2.9 and 3.1 s and moves at 8 along -x; three seconds
            // later a second bolt exists, and the first is gone within five seconds of appearing.
            Do("wait 2.9");
            Assert.Null(Find("Trap Bolt(Clone)"));
            Do("wait 0.2");
            Transform bolt = Find("Trap Bolt(Clone)").transform;
            Assert.Equal(-8f, bolt.GetComponent<Rigidbody>().velocity.x, 2);
            Do("wait 3");
            Assert.Equal(2, Count(g => g.GetComponent<EnemyProjectile>() != null));
            Do("wait 1.9");
            Assert.True(bolt == null);
        }
    }
}
