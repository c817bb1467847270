// The tower floors (Floor 1 and Floor 2 share one builder): the room, the player, the level UI,
// pause and help, the key and the exit.
using System.Collections.Generic;
using TheFirstPerson;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        public const int PlayerLayer = 8, EnemyLayer = 9, EnemyProjectileLayer = 10, SpellLayer = 11, ProbeLayer = 12, TriggerLayer = 13;

        static GameObject Box(string name, Vector3 at, Vector3 size, GameObject parent = null, bool trigger = false)
        {
            GameObject go = Make(name, parent, at);
            Add<BoxCollider>(go, ("size", size), ("isTrigger", trigger));
            Renderer(go, name);
            return go;
        }

        static GameObject Room()
        {
            GameObject room = Make("Room");
            Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40), room);
            Box("North Wall", new Vector3(0, 2, 20.5f), new Vector3(42, 4, 1), room);
            Box("South Wall", new Vector3(0, 2, -20.5f), new Vector3(42, 4, 1), room);
            Box("East Wall", new Vector3(20.5f, 2, 0), new Vector3(1, 4, 42), room);
            Box("West Wall", new Vector3(-20.5f, 2, 0), new Vector3(1, 4, 42), room);
            return room;
        }

        static GameObject Player()
        {
            GameObject player = Make("Player");
            player.tag = "Player";
            player.layer = PlayerLayer;
            Renderer(player, "Player");
            Add<Rigidbody>(player);
            Add<BoxCollider>(player, ("center", new Vector3(0, 1, 0)), ("size", new Vector3(0.8f, 2, 0.8f)));
            AudioSource source = Add<AudioSource>(player);
            GameObject cam = Make("Player Camera", player, new Vector3(0, 1.7f, 0));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            GameObject book = Make("Book", cam, new Vector3(0.4f, -0.3f, 0.6f));
            Renderer(book, "Spell Book");
            Add<BookSway>(book, ("amount", 0.02f), ("smoothAmount", 5f));
            Add<FPSController>(player, ("cam", cam.transform));
            Add<JumpSound>(player, ("src", source), ("sound", AudioClip.Create("Jump")), ("playJumpSound", true));
            return player;
        }

        static Text Prompt(string name, GameObject canvas, string text)
        {
            Text t = Text(name, canvas, text);
            t.gameObject.SetActive(false);
            return t;
        }

        public static void Floor()
        {
            Room();
            GameObject player = Player();
            GameObject cam = player.transform.GetChild(0).gameObject;
            GameObject canvas = Make("Level Canvas", null, null, true);
            Image health = Image("Health Bar", canvas);
            health.fillMethod = UnityEngine.UI.Image.FillMethod.Horizontal;
            List<GameObject> highlights = new List<GameObject>();
            foreach (string spell in new[] { "Fireball", "Thunderbolt", "Frost Lance" })
            {
                highlights.Add(Image(spell + " Highlight", canvas).gameObject);
                highlights[highlights.Count - 1].SetActive(highlights.Count == 1);
            }
            UIManager ui = Add<UIManager>(canvas, ("coinText", Text("Coins", canvas)), ("healthBarImage", health), ("attackSpellHighlights", highlights));
            GameObject particles = Make("Health Particles", player);
            Add<PlayerManager>(player, ("uiLevelCanvas", canvas), ("healSFX", AudioClip.Create("Heal")), ("playerHealthParticles", Add<ParticleSystem>(particles)));
            Add<AttackSpellController>(player, ("cam", cam), ("uiMan", ui));

            GameObject help = Text("Help", canvas, "WASD to move, mouse to aim, left click to cast, E and Q to change spell, right click for your defensive spell, Escape to pause.").gameObject;
            Add<HelpCanvas>(help);

            GameObject pausePanel = Image("Pause Menu", canvas).gameObject;
            PauseMenu pause = Add<PauseMenu>(canvas, ("pauseMenuUI", pausePanel));
            Button(Text("Resume", pausePanel, "Resume").gameObject, pause.Resume);
            Button(Text("Main Menu", pausePanel, "Main Menu").gameObject, pause.LoadMenu);
            Button(Text("Quit Game", pausePanel, "Quit Game").gameObject, pause.QuitGame);
            pausePanel.SetActive(false);

            GameObject key = VisiblePrefab("Key");
            Add<SphereCollider>(key, ("isTrigger", true), ("radius", 0.5f));
            Add<KeyPickUp>(key);
            GameObject spawner = Make("Key Spawner");
            List<GameObject> points = new List<GameObject>
            {
                Make("Key Spawn 1", spawner, new Vector3(-12, 0.5f, 8)),
                Make("Key Spawn 2", spawner, new Vector3(12, 0.5f, 8)),
                Make("Key Spawn 3", spawner, new Vector3(8, 0.5f, -12)),
            };
            Add<KeySpawner>(spawner, ("possibleKeySpawns", points), ("keyPrefab", key));

            GameObject endPanel = Image("End Level", canvas).gameObject;
            GameObject exit = Box("Exit", new Vector3(0, 1, 18), new Vector3(3, 2, 2), null, true);
            exit.tag = "Trigger";
            exit.layer = TriggerLayer;
            Add<AudioSource>(exit);
            EndLevel end = Add<EndLevel>(exit, ("clip", AudioClip.Create("Unlock")), ("endLeveCanvas", endPanel),
                ("keyRequiredPrompt", Prompt("Key Required", canvas, "You need the key").gameObject),
                ("keyFoundPrompt", Prompt("Key Found", canvas, "The exit is unlocked").gameObject),
                ("player", player), ("fadePanel", Fade(canvas)));
            Button(Text("Next Floor", endPanel, "Next Floor").gameObject, end.GoToNextLevel);
            Button(Text("Leave Tower", endPanel, "Leave Tower").gameObject, end.LeaveTower);

            FloorSpells(player, cam, canvas, ui);
            FloorEnemies();
        }

        static partial void FloorSpells(GameObject player, GameObject cam, GameObject canvas, UIManager ui);
        static partial void FloorEnemies();
    }
}
