/*
 * On the first trigger entry by a Player-tagged collider, spawns random enemy prefabs at random
 * free points inside a rectangle set by the first two child transforms, then never spawns again.
 * Points take x and z from between the two corners and y from the first corner. A point counts as
 * free when no collider lies within 0.4 units of it.
 */
using UnityEngine;

public class SpawnBoxEnemyCount : MonoBehaviour
{

    [SerializeField]
    GameObject[] enemies;

    [SerializeField]
    public int maxEnemies = 10;
    public class SpawnBox
    {
        public Transform[] corners;
        public int maxEnemies;
        public Vector3 GetRandomPoint()
        {
            float x = Random.Range(corners[0].position.x, corners[1].position.x);
            float z = Random.Range(corners[0].position.z, corners[1].position.z);
            return new Vector3(x, corners[0].transform.position.y, z);
        }
    }

    SpawnBox spawnBox;
    bool isSpawned = false;
    // Start is called before the first frame update
    void Start()
    {
        if(enemies != null)
        {
            InitializeSpawnBoxes();
        }
    }

    private void InitializeSpawnBoxes()
    {
        spawnBox = new SpawnBox();
        // The result lists this object's own transform first, so the corners start at index 1.
        Transform[] transforms = GetComponentsInChildren<Transform>();
        spawnBox.corners = new Transform[4];
        for(int i = 0; i < 2; i++)
        {
            spawnBox.corners[i] = transforms[i + 1];
        }
        spawnBox.maxEnemies = maxEnemies;
    }

    //Check for Obstacles
    private bool CheckPosition(Vector3 pos)
    {
        if (Physics.CheckSphere(pos, 0.4f))
        {
            return false;
        }
        return true;
    }


    private void SpawnRandomEnemy(Vector3 _pos)
    {
        // The int overload excludes the upper bound, so the index runs from 0 to Length - 1.
        int index = Random.Range(0, enemies.Length);
        Instantiate(enemies[index], _pos, Quaternion.identity);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && isSpawned == false)
        {
            int enemiesSpawned = 0;
            int attempts = 0;
            // Keeps sampling points until maxEnemies free points have been used, giving up after 100
            // tries per enemy so a box with no free point can't freeze the game.
            while(enemiesSpawned < maxEnemies && attempts < maxEnemies * 100)
            {
                // With maxEnemies 10, at most 1000 points are sampled before the loop stops.
                attempts++;
                Vector3 spawnPoint = spawnBox.GetRandomPoint();
                if (CheckPosition(spawnPoint))
                {
                    SpawnRandomEnemy(spawnPoint);
                    enemiesSpawned++;
                }
            }
            // Set even if fewer than maxEnemies fit, so a crowded box does not try again.
            isSpawned = true;
        }
    }
}
