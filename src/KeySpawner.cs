/*
 * Spawns one key at a randomly chosen spawn point when the scene starts; SpawnKey is public and
 * can be called again for more keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeySpawner : MonoBehaviour
{
    [SerializeField] private List<GameObject> possibleKeySpawns;
    [SerializeField] private GameObject keyPrefab;
    
    // Start is called before the first frame update
    void Start()
    {
        SpawnKey();
    }

    public void SpawnKey()
    {
        // The int overload excludes the upper bound, so the index is 0 to Count-1; an empty list
        // gives 0 and the indexing below throws.
        int spawnIndex = UnityEngine.Random.Range(0, possibleKeySpawns.Count);
        Debug.Log("KeySpawned");
        
        // The key takes the spawn point's position but this spawner's rotation.
        Instantiate(keyPrefab, possibleKeySpawns[spawnIndex].transform.position, this.transform.rotation);
    }
}
