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
            Debug.isDebugBuild = false;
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

        /// <summary>Floor 1 without its spawned enemies, the player at the origin facing +z.</summary>
        protected static Transform EmptyFloor()
        {
            Load(2);
            foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy")) UnityEngine.Object.Destroy(e);
            Engine.Step();
            return Find("Player").transform;
        }

        /// <summary>An enemy from the spawner's prefabs: 0 melee, 1 ranged, 2 lobbing.</summary>
        protected static EnemyController Spawn(int kind, Vector3 at, float yaw = 0)
        {
            GameObject[] prefabs = Build.Get<GameObject[]>(Find<EnemySpawner>("Enemy Spawner"), "enemies");
            return UnityEngine.Object.Instantiate(prefabs[kind], at, Quaternion.Euler(0, yaw, 0)).GetComponent<EnemyController>();
        }

        protected static int Count(System.Func<GameObject, bool> match)
        {
            return System.Linq.Enumerable.Count(SceneManager.GetActiveScene().GetRootGameObjects(), match);
        }

        /// <summary>Loads a scene of the build list at once.</summary>
        protected static void Load(int index)
        {
            SceneManager.LoadNow(index);
            Engine.Step();
        }
    }
}
