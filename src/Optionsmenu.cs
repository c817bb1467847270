/*
 * Forwards a slider value unchanged to the mixer's exposed volume parameter, and clears saved
 * player data on request.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class Optionsmenu : MonoBehaviour
{
    public AudioMixer audioMixer;

    public void SetVolume(float volume)
    {
        audioMixer.SetFloat("volume", volume);
    }

    public void DeleteSavedData()
    {
        PlayerStats.DeletePlayerData();
    }
}
