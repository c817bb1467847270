/*
 * After each controller update, plays the jump clip when playJumpSound is enabled.
 */
using UnityEngine;
using TheFirstPerson;
public class JumpSound : TFPExtension
{
    public AudioSource src;
    public AudioClip sound;
    [SerializeField]
    bool playJumpSound = false;



    public override void ExPostUpdate(ref TFPData data, TFPInfo info)
    {
        if (!playJumpSound) return;

        // The player was grounded at most one frame's time ago and is jumping, which marks the
        // take-off frame.
        if (data.timeSinceGrounded <= Time.deltaTime && data.jumping == true)
        {
            src.PlayOneShot(sound);
        }
    }
}
