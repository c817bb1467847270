using System;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts the host as `dotnet run --project example` does, on a wiped save.</summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            File.Delete(PlayerPrefs.FileName);
            PlayerPrefs.Reload();
            PlayerStats.DeletePlayerData();
            PlayerStats.health = 100;
            PlayerStats.defensiveSpell = 0;
            PlayerStats.isNapalm = PlayerStats.isPyromaniac = PlayerStats.isKillerShock = false;
            PlayerStats.isSkySplitter = PlayerStats.isSnowflakeSpears = PlayerStats.isBlizzardBallet = false;
            UnityEngine.Random.InitState(1);
            Host.Start();
        }

        protected static void Do(params string[] commands)
        {
            foreach (string c in commands) Host.Command(c);
        }

        protected static GameObject Find(string name) { return GameObject.Find(name); }
        protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
        protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>Loads a scene of the build list at once.</summary>
        protected static void Load(int index)
        {
            SceneManager.LoadNow(index);
            Engine.Step();
        }
    }
}
