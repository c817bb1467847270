// The enemies of a tower floor: the three enemy assets and their prefabs, their projectiles, the
// spawn areas, the ambush room, the health changer and the trap.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        static Enemy EnemyAsset(string name, bool melee, GameObject projectile, float damage, float range, float delay, int speed, int detection, int worth)
        {
            Enemy asset = ScriptableObject.CreateInstance<Enemy>();
            asset.name = name;
            Set(asset, ("isMelee", melee), ("projectile", projectile), ("attackDamage", damage), ("attackRange", range), ("attackDelay", delay),
                ("maxHealth", 100), ("movementSpeed", speed), ("detectionRange", detection), ("worth", worth));
            return asset;
        }

        static GameObject Projectile(string name, float radius, bool gravity)
        {
            GameObject go = VisiblePrefab(name);
            go.layer = EnemyProjectileLayer;
            Add<SphereCollider>(go, ("isTrigger", true), ("radius", radius));
            Add<Rigidbody>(go, ("useGravity", gravity));
            return go;
        }

        static GameObject EnemyPrefab(string name, Enemy asset, GameObject moneyBag, float weaponPitch)
        {
            GameObject enemy = VisiblePrefab(name);
            enemy.tag = "Enemy";
            enemy.layer = EnemyLayer;
            Add<Rigidbody>(enemy, ("drag", 5f));
            Add<BoxCollider>(enemy, ("center", new Vector3(0, 1, 0)), ("size", new Vector3(1, 2, 1)));
            Add<SphereCollider>(enemy, ("isTrigger", true), ("center", new Vector3(0, 1, 0)));
            Animator animator = Add<Animator>(enemy);
            animator.states.Add(new Animator.State { name = "idle", length = 1f });
            animator.states.Add(new Animator.State { name = "attack", length = 0.5f });
            Animator.State death = new Animator.State { name = "death", length = 1f };
            death.behaviours.Add(ScriptableObject.CreateInstance<DeathAnim>());
            animator.states.Add(death);
            GameObject weapon = Make("Weapon", enemy, new Vector3(0, 1.5f, 0.6f));
            weapon.transform.localRotation = Quaternion.Euler(weaponPitch, 0, 0);
            GameObject bar = Make("Enemy Health", enemy, new Vector3(0, 2.5f, 0), true);
            Image fill = Image("Enemy Health Bar", bar);
            fill.fillMethod = UnityEngine.UI.Image.FillMethod.Horizontal;
            Add<LookAtTarget>(bar);
            Add<EnemyController>(enemy, ("enemy", asset), ("animator", animator), ("weaponPos", weapon), ("healthBarCanvas", bar),
                ("healthBar", fill), ("moneyBags", new List<GameObject> { moneyBag }));
            return enemy;
        }

        static void Corners(GameObject area, Vector3 a, Vector3 b)
        {
            Make(area.name + " Corner A", area, a);
            Make(area.name + " Corner B", area, b);
        }

        static partial void FloorEnemies()
        {
            Physics.IgnoreLayerCollision(EnemyLayer, EnemyProjectileLayer);
            Physics.IgnoreLayerCollision(TriggerLayer, EnemyProjectileLayer);

            GameObject fireball = Projectile("Enemy Fireball", 0.3f, false);
            Add<EnemyFireballTest>(fireball, ("fireballSpawnAnim", Curve()));
            GameObject poison = VisiblePrefab("Poison");
            Add<BoxCollider>(poison, ("isTrigger", true), ("size", new Vector3(3, 0.5f, 3)));
            Add<EnemyAOEPoison>(poison);
            GameObject lob = Projectile("Poison Lob", 0.3f, true);
            Add<EnemyAOESpell>(lob, ("splashObj", poison));

            Enemy melee = EnemyAsset("Melee Enemy", true, null, 10, 2, 1, 3, 8, 10);
            Enemy ranged = EnemyAsset("Ranged Enemy", false, fireball, 0, 10, 2, 2, 10, 15);
            Enemy lobbing = EnemyAsset("Lobbing Enemy", false, lob, 0, 12, 3, 2, 10, 20);
            bool upper = SceneManager.GetActiveScene().name == "Floor 2";
            Add<EnemyHealthChanger>(Make("Enemy Health Changer"), ("enemies", new[] { melee, ranged, lobbing }),
                ("healthValues", upper ? new[] { 150, 120, 90 } : new[] { 100, 80, 60 }));

            GameObject[] prefabs = new GameObject[3];
            Enemy[] assets = { melee, ranged, lobbing };
            for (int i = 0; i < 3; i++)
            {
                GameObject bag = VisiblePrefab("Money Bag");
                Add<SphereCollider>(bag, ("isTrigger", true), ("radius", 0.5f));
                Add<MoneyBag>(bag, ("money", assets[i].worth));
                prefabs[i] = EnemyPrefab(assets[i].name, assets[i], bag, i == 2 ? -60 : 0);
            }

            GameObject areaA = Make("Spawn Area 1"), areaB = Make("Spawn Area 2");
            Corners(areaA, new Vector3(-18, 0, -18), new Vector3(-10, 0, -12));
            Corners(areaB, new Vector3(10, 0, -18), new Vector3(18, 0, -12));
            Add<SpawnBoxEnemyCount>(areaA, ("maxEnemies", 2), ("enemies", new GameObject[0]));
            Add<SpawnBoxEnemyCount>(areaB, ("maxEnemies", 2), ("enemies", new GameObject[0]));
            Add<EnemySpawner>(Make("Enemy Spawner"), ("enemies", prefabs), ("spawnAreas", new[] { areaA, areaB }));

            GameObject ambush = Make("Ambush Room", null, new Vector3(-14, 1, 14));
            ambush.tag = "Trigger";
            ambush.layer = TriggerLayer;
            Add<BoxCollider>(ambush, ("isTrigger", true), ("size", new Vector3(10, 2, 10)));
            Corners(ambush, new Vector3(-4, -0.5f, -4), new Vector3(4, -0.5f, 4));
            Add<SpawnBoxEnemyCount>(ambush, ("maxEnemies", 3), ("enemies", new[] { prefabs[0], prefabs[1] }));

            GameObject bolt = VisiblePrefab("Trap Bolt");
            Add<Rigidbody>(bolt, ("useGravity", false));
            Add<BoxCollider>(bolt, ("size", new Vector3(0.3f, 0.3f, 0.3f)));
            Add<EnemyProjectile>(bolt);
            GameObject trap = Make("Trap", null, new Vector3(19.5f, 1, -4));
            Renderer(trap, "Trap");
            GameObject muzzle = Make("Trap Muzzle", trap, new Vector3(-0.5f, 0, 0));
            Add<TestProjectileSpawner>(trap, ("projectile", bolt), ("force", new Vector3(-8, 0, 0)), ("bulletSpawn", muzzle));
        }
    }
}
