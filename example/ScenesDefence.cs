// The player's defensive spells on a tower floor: blink, barrier, gravity well and drain, and the
// chosen spell's name.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        static GameObject Growing(string name, float scale)
        {
            GameObject go = VisiblePrefab(name);
            go.transform.localScale = new Vector3(scale, scale, scale);
            return go;
        }

        static partial void FloorDefensiveSpells(GameObject player, GameObject cam, GameObject canvas, SpellUICooldownManager cooldowns)
        {
            AudioSource source = player.GetComponent<AudioSource>();
            source.clip = AudioClip.Create("Barrier");
            Camera camera = cam.GetComponent<Camera>();

            GameObject probe = Make("Dash Probe", player, new Vector3(0, 1.2f, 0.9f));
            probe.layer = ProbeLayer;
            Add<BoxCollider>(probe, ("isTrigger", true), ("size", new Vector3(0.6f, 0.6f, 0.6f)));
            DashCollider dash = Add<DashCollider>(probe, ("objectsThatAreTooClose", new List<GameObject>()));
            Add<Blink>(player, ("spellUICooldownMan", cooldowns), ("blinkCollider", dash), ("blinkParticles", Particles("Blink Particles", 1f)),
                ("clip", AudioClip.Create("Blink")), ("source", source));

            GameObject shield = Growing("Barrier Shield", 0.1f);
            Add<SphereCollider>(shield, ("radius", 1f));
            Add<ShieldDestroyTimer>(shield, ("barrierScaleDownCurve", Curve()), ("barrierDestroyParticles", Particles("Barrier Break", 1f)));
            Add<Light>(Make("Barrier Light", shield), ("intensity", 0f));
            Add<Barrier>(player, ("barrierScaleUpCurve", Curve()), ("barrier", shield), ("barrierSpawnParticles", Particles("Barrier Sparks", 1f)),
                ("spellUICooldownMan", cooldowns));

            GameObject well = Growing("Gravity Well", 0.1f);
            Add<GravityWellSuk>(well, ("wellScaleUpCurve", Curve()));
            Add<GravityWellDestroy>(well, ("gravityWellScaleDownCurve", Curve()));
            Add<GravityWell>(player, ("raycastlayerMask", (LayerMask)~(1 << PlayerLayer | 1 << ProbeLayer)), ("gravityWellprefab", well),
                ("gravityWellParicles", Particles("Gravity Well Particles", 5f)), ("playerCamera", camera),
                ("crosshairTransform", (RectTransform)Make("Crosshair", canvas, null, true).transform), ("spellUICooldownMan", cooldowns));

            GameObject orb = Growing("Drain Orb", 0.1f);
            orb.layer = SpellLayer;
            Add<Rigidbody>(orb, ("useGravity", false));
            Add<SphereCollider>(orb, ("radius", 0.3f));
            Add<DrainOrb>(orb, ("orbSpawnAnimCurve", Curve()), ("orbDestroyAnimCurve", Curve()));
            Add<Drain>(player, ("drainOrbPrefab", orb), ("playerCamera", camera), ("spellUICooldownMan", cooldowns));

            Add<DefensiveSpellSwapper>(player, ("spellNameText", Text("Defensive Spell", canvas)));
        }
    }
}
