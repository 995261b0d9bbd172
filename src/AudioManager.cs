/*
 * Plays one of soundClips on the object's AudioSource at a slightly varied pitch. The AudioSource
 * is looked up at play time, because ComponentHelper.DetachAudio copies this component onto a new
 * object before it adds the AudioSource there.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] soundClips;

    public void PlayAudioPitchChange(int clipID)
    {
        AudioSource source = GetComponent<AudioSource>();
        source.clip = soundClips[clipID];
        source.pitch = Random.Range(0.9f, 1.1f);
        source.Play();
    }
}
