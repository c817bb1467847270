// The player's spells on a tower floor: the attack spells with their prefabs and cooldown icons,
// and the defensive spells with theirs.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Makes a particle prefab that also carries ParticleDestroy, with the given lifetime
        /// passed as timeTillDestroy: 1 for the fireball explosion and 0.5 for the napalm flames.
        /// </summary>
        static GameObject Particles(string name, float lifetime)
        {
            GameObject go = VisiblePrefab(name);
            Add<ParticleSystem>(go);
            Add<ParticleDestroy>(go, ("timeTillDestroy", lifetime));
            return go;
        }

        static SpellUICooldownManager CooldownIcons(GameObject canvas)
        {
            // Every grey cooldown image gets the same dark tint, 0.3 grey at alpha 0.8. The
            // defensive spell icon is the one image left untinted, and the four defensive spell
            // sprites are passed in with it.
            Image Grey(string name) { Image i = Image(name, canvas); i.color = new Color(0.3f, 0.3f, 0.3f, 0.8f); return i; }
            return Add<SpellUICooldownManager>(canvas, ("fireballCooldownGreyIcon", Grey("Fireball Cooldown")),
                ("thunderboltCooldownGreyIcon", Grey("Thunderbolt Cooldown")), ("frostLanceCooldownGreyIcon", Grey("Frost Lance Cooldown")),
                ("defensiveSpellIcon", Image("Defensive Spell Icon", canvas)), ("defensiveSpellCooldownGreyIcon", Grey("Defensive Cooldown")),
                ("blinkIcon", Sprite.Create("Blink Icon")), ("barrierIcon", Sprite.Create("Barrier Icon")),
                ("blackHoleIcon", Sprite.Create("Gravity Well Icon")), ("drainIcon", Sprite.Create("Drain Icon")));
        }

        static partial void FloorSpells(GameObject player, GameObject cam, GameObject canvas, UIManager ui)
        {
            // Spells sit on SpellLayer, so the player's own spells pass through the player and
            // through probes. Probes also pass through enemy projectiles.
            Physics.IgnoreLayerCollision(PlayerLayer, SpellLayer);
            Physics.IgnoreLayerCollision(ProbeLayer, SpellLayer);
            Physics.IgnoreLayerCollision(ProbeLayer, EnemyProjectileLayer);
            // Built first because the attack controller and FloorDefensiveSpells both receive this
            // same manager.
            SpellUICooldownManager cooldowns = CooldownIcons(canvas);

            GameObject explosion = Particles("Fireball Explosion", 1f);
            GameObject napalm = VisiblePrefab("Napalm");
            // Napalm is built before the fireball because the fireball's ShootFireball takes it as
            // OriginNapalm.
            Add<NapalmBurn>(napalm, ("Origin", true), ("fireballExplosionParticleSystem", Particles("Napalm Flames", 0.5f)));
            GameObject fireball = VisiblePrefab("Fireball");
            fireball.layer = SpellLayer;
            Add<Rigidbody>(fireball, ("useGravity", false));
            Add<SphereCollider>(fireball, ("radius", 0.25f));
            Add<ShootFireball>(fireball, ("OriginNapalm", napalm), ("fireballExplosionParticleSystem", explosion), ("fireballSpawnAnim", Curve()));

            // The bolt is a child of the camera, not a prefab, and starts inactive. Its two line
            // points run from near the camera to 20 units along z.
            GameObject bolt = Make("LightningBolt", cam);
            Add<LineRenderer>(bolt, ("points", new[] { new Vector3(0.4f, -0.3f, 0.6f), new Vector3(-0.8f, 0.4f, 20) })).sharedMaterial = Material("Lightning");
            bolt.SetActive(false);

            GameObject lance = VisiblePrefab("Frost Lance");
            Add<AudioSource>(lance);
            Add<AudioSource>(Make("Frost Lance Left", lance, new Vector3(-1.5f, 1.2f, 2)));
            Add<AudioSource>(Make("Frost Lance Right", lance, new Vector3(1.5f, 1.2f, 2)));
            Add<FrostLanceController>(lance, ("clip", AudioClip.Create("Frost Lance")));
            // The state lasts 0.6 seconds. PlaySounds is sent at its start and DestroySpell at its
            // end. With the Animator here, the event at time 0 still fires, because entering a
            // state counts from just before zero.
            Animator.State cast = new Animator.State { name = "cast", length = 0.6f };
            cast.events.Add((0f, "PlaySounds"));
            cast.events.Add((0.6f, "DestroySpell"));
            Add<Animator>(lance).states.Add(cast);

            // Needs an AttackSpellController already on the player, since GetComponent only looks
            // it up.
            Set(player.GetComponent<AttackSpellController>(), ("originFireball", fireball), ("lightningBolt", bolt), ("frostLance", lance),
                ("spellUICooldownMan", cooldowns));
            FloorDefensiveSpells(player, cam, canvas, cooldowns);
        }

        static partial void FloorDefensiveSpells(GameObject player, GameObject cam, GameObject canvas, SpellUICooldownManager cooldowns);
    }
}
