/*
 * Fills each spawn area with random enemies at Start. Each area's first two child transforms bound
 * a rectangle, random points inside it are tested for free space, and each free point gets a
 * random enemy prefab at ground level.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] GameObject[] enemies;

    [SerializeField] GameObject[] spawnAreas;

    private SpawnBox[] spawnBoxes;
    
    public class SpawnBox{
        public Transform[] corners;
        public int maxEnemies;

        public Vector2 GetRandomPoint(){
            // Random.Range accepts the bounds in either order, so the corners may be any two
            // opposite ones; the returned y holds world z.
            float x = Random.Range(corners[0].position.x, corners[1].position.x);
            float z = Random.Range(corners[0].position.z, corners[1].position.z);
            return new Vector2(x, z);
        }
    }

    void Start()
    {
        InitializeSpawnBoxes();
        foreach(SpawnBox box in spawnBoxes){
            int enemyCount = 0;
            int attempts = 0;
            // Keeps sampling until enough free spots are found, giving up after 100 tries per enemy
            // so a crowded area can't freeze the game.
            while(enemyCount < box.maxEnemies && attempts < box.maxEnemies * 100){
                attempts++;
                Vector2 randPoint = box.GetRandomPoint();
                if(CheckPosition(randPoint)){
                    SpawnRandomEnemy(randPoint);
                    enemyCount++;
                }
            }
        }
    }

    void InitializeSpawnBoxes(){
        spawnBoxes = new SpawnBox[spawnAreas.Length];
        for(int i = 0; i < spawnAreas.Length; i++){
            spawnBoxes[i] = new SpawnBox();
            Transform[] cornersArray = spawnAreas[i].GetComponentsInChildren<Transform>();

            spawnBoxes[i].corners = new Transform[4];
            for(int j = 0; j < 2; j++){
                // GetComponentsInChildren lists the area's own transform first, so its children
                // start at index 1.
                spawnBoxes[i].corners[j] = cornersArray[j + 1];
            }
            // Each area needs a SpawnBoxEnemyCount component giving its limit.
            spawnBoxes[i].maxEnemies = spawnAreas[i].GetComponent<SpawnBoxEnemyCount>().maxEnemies;
        }
    }

    bool CheckPosition(Vector2 pos){
        // The sphere spans heights 0.1 to 0.9, clear of a floor at 0, so any collider there marks
        // the spot as taken.
        if(Physics.CheckSphere(new Vector3(pos.x,0.5f,pos.y), 0.4f)){
            return false;
        }else{
            return true;
        }
    }

    void SpawnRandomEnemy(Vector2 _pos)
    {
        int rand = Random.Range(0, enemies.Length);
        // Enemies are placed at height 0, unrotated.
        Instantiate(enemies[rand], new Vector3(_pos.x, 0f, _pos.y), Quaternion.identity);
    }
}
