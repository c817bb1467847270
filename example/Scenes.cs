// The scene builders: each lays out one scene of the build list the way the game's designer would
// have in Unity's editor. Art is a blank placeholder.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        public static void Register()
        {
            SceneManager.ClearBuild();
            SceneManager.AddToBuild("Menu", Menu);
            SceneManager.AddToBuild("Upgrade Scene", UpgradeScene);
            SceneManager.AddToBuild("Floor 1", Floor);
            SceneManager.AddToBuild("Floor 2", Floor);
            SceneManager.AddToBuild("Gameover", Gameover);
        }

        static GameObject Camera()
        {
            GameObject cam = Make("Main Camera", null, new Vector3(0, 1, -10));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            return cam;
        }

        static Image Fade(GameObject canvas)
        {
            Image fade = Image("Fade", canvas);
            fade.color = Color.black;
            return fade;
        }

        public static void Menu()
        {
            Camera();
            GameObject canvas = Make("Canvas", null, null, true);
            Add<TextBounce>(Text("Title", canvas, "Climb the Tower").gameObject, ("animCurve", Curve()), ("animTime", 0.5f), ("yMove", 0.5f));
            Add<FPSLimiter>(Make("FPS Limiter"), ("limitFPS", true), ("targetFPS", 60));
            Image fade = Fade(canvas);
            MainMenu menu = Add<MainMenu>(Make("Main Menu"), ("fadePanel", fade));
            Optionsmenu options = Add<Optionsmenu>(Make("Options Menu"), ("audioMixer", new AudioMixer("volume") { name = "Main Mixer" }));
            Button(Text("Play", canvas, "Play").gameObject, menu.PlayGame);
            Button(Text("Quit", canvas, "Quit").gameObject, menu.QuitGame);
            Button(Text("Delete Save", canvas, "Delete Save").gameObject, options.DeleteSavedData);
            Slider volume = Add<Slider>(Make("Volume", canvas, null, true), ("minValue", -80f), ("maxValue", 0f));
            volume.onValueChanged.AddListener(options.SetVolume);
        }

        public static void Gameover()
        {
            Camera();
            GameObject canvas = Make("Canvas", null, null, true);
            Text("Game Over", canvas, "Game Over");
            GameOverMenu menu = Add<GameOverMenu>(Make("Game Over Menu"));
            Button(Text("Menu", canvas, "Menu").gameObject, menu.LoadMenu);
            Button(Text("Quit", canvas, "Quit").gameObject, menu.QuitGame);
        }

    }
}
