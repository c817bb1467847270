/*
 * Checks the main menu that the host opens at start, together with the scene at build index 4. It
 * covers fade timings around Play and Quit, the options volume and save deletion, the frame
 * limiter and the title's motion, cursor release and time reset on index 4, and saves surviving a
 * host restart. Scene changes wait for a fade, so tests check the state just before and just after
 * it ends.
 */
using DG.Tweening;
using Example;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void MainMenuFadesInAndPlayLoadsTheShop()
        {
            // The fade is opaque after the first step and inactive by 1.6 s; Play turns it back
            // on, and the scene changes between 0.5 and 1.1 s afterward.
            Image fade = Find<Image>("Fade");
            Engine.Step();
            Assert.True(fade.color.a > 0.95f);
            Do("wait 1.6");
            Assert.False(fade.gameObject.activeSelf);
            Do("click Play", "wait 0.5");
            Assert.True(fade.gameObject.activeSelf);
            Assert.Equal("Menu", Scene);
            Do("wait 0.6");
            Assert.Equal("Upgrade Scene", Scene);
        }

        [Fact]
        public void QuitFadesThenQuits()
        {
            // Quit waits for the same fade, so no quit is requested at 0.5 s.
            Do("wait 1.6", "click Quit", "wait 0.5");
            Assert.False(Engine.quitRequested);
            Do("wait 0.6");
            Assert.True(Engine.quitRequested);
        }

        [Fact]
        public void VolumeReachesTheMixerAndDeleteSaveWipesProgress()
        {
            // The slider value reaches the mixer's volume parameter unchanged.
            Do("slide Volume -20");
            AudioMixer mixer = Find<Optionsmenu>("Options Menu").audioMixer;
            Assert.True(mixer.GetFloat("volume", out float volume));
            Assert.Equal(-20f, volume);

            PlayerStats.demonSouls = 50;
            PlayerStats.fireballLevel = 3;
            PlayerStats.SaveData();
            // Delete Save clears both the values in memory and the saved prefs.
            Do("click Delete Save");
            Assert.Equal(0, PlayerStats.demonSouls);
            Assert.Equal(0, PlayerStats.fireballLevel);
            PlayerPrefs.Reload();
            Assert.Equal(0, PlayerPrefs.GetInt("Demon Souls"));
        }

        [Fact]
        public void FrameRateIsLimitedAndTheTitleBounces()
        {
            Transform title = Find("Title").transform;
            float start = title.position.y;
            // A target of 30 gives exactly 30 frames per simulated second; the title rises 0.4 to
            // 0.5 by 1.5 s and returns near its start by 2 s.
            Find<FPSLimiter>("FPS Limiter").targetFPS = 30;
            Engine.Step();
            Assert.Equal(30, Application.targetFrameRate);
            int frames = Engine.frameCount;
            Do("wait 1");
            Assert.Equal(30, Engine.frameCount - frames);
            Assert.InRange(title.position.y, start, start + 0.1f);
            Do("wait 0.5");
            Assert.InRange(title.position.y, start + 0.4f, start + 0.5f);
            Do("wait 0.5");
            Assert.InRange(title.position.y, start, start + 0.1f);
        }

        [Fact]
        public void GameOverFreesTheCursorAndLeadsBackToTheMenu()
        {
            // A locked cursor and slowed time are set first so the scene's reset shows; Menu
            // restores the time scale, and the scene switches one step later.
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            Time.timeScale = 0.01f;
            Load(4);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.True(Cursor.visible);
            Do("click Menu");
            Assert.Equal(1f, Time.timeScale);
            Engine.Step();
            Assert.Equal("Menu", Scene);
            Load(4);
            Do("click Quit");
            Assert.True(Engine.quitRequested);
        }

        [Fact]
        public void SavedProgressIsReadBackAfterARestart()
        {
            PlayerStats.demonSouls = 120;
            PlayerStats.thunderboltLevel = 4;
            PlayerStats.SaveData();
            PlayerStats.demonSouls = 0;
            PlayerStats.thunderboltLevel = 0;
            // Restarting the host reads stats back from the saved prefs, replacing the zeroed
            // values.
            Host.Start();
            Assert.Equal(120, PlayerStats.demonSouls);
            Assert.Equal(4, PlayerStats.thunderboltLevel);
        }
    }
}
