using UnityEngine;

/// <summary>
/// Has no fields or behaviour; both methods have empty bodies.
/// </summary>
public class SpawnerTestGet : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
