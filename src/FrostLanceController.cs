/*
 * Start caches the AudioSources on this object and its children; PlaySounds then plays the one
 * clip on each of them, and DestroySpell removes the object.
 */
using UnityEngine;

public class FrostLanceController : MonoBehaviour
{
    [SerializeField]
    private AudioClip clip;

    private AudioSource[] sources;
    // Start is called before the first frame update
    void Start()
    {
        sources = GetComponentsInChildren<AudioSource>();
    }

    void PlaySounds()
    {
        foreach(AudioSource src in sources)
        {
            src.PlayOneShot(clip);
        }
    }

    public void DestroySpell()
    {
        Destroy(gameObject);
    }
}
