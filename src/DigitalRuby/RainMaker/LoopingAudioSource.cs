/*
 * Adds an AudioSource to the owner's GameObject and fades a looping clip toward a target volume.
 * Play and Stop only set the target, and the owner must call Update every frame to move the volume
 * and finally halt playback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DigitalRuby.RainMaker
{
    public class LoopingAudioSource
    {
        public AudioSource AudioSource { get; private set; }
        public float TargetVolume { get; private set; }

        public LoopingAudioSource(MonoBehaviour script, AudioClip clip)
        {
            // Create audio source
            AudioSource = script.gameObject.AddComponent<AudioSource>();
            // Outside the Title scene, output goes through the game controller's mixer group, but
            // only when a controller exists.
            if(SceneManager.GetActiveScene().name != "Title" && GameController.gController != null)
                AudioSource.outputAudioMixerGroup = GameController.gController.MixGroup;
            AudioSource.loop = true;
            AudioSource.clip = clip;
            AudioSource.playOnAwake = false;
            AudioSource.volume = 0.0f;
            AudioSource.Stop();
            TargetVolume = 1.0f;
        }

        public void Play(float targetVolume)
        {
            // The volume resets to silence only on a fresh start, so calling Play again mid-fade
            // keeps the current level.
            if (!AudioSource.isPlaying)
            {
                AudioSource.volume = 0.0f;
                AudioSource.Play();
            }
            TargetVolume = targetVolume;
        }

        public void Stop()
        {
            TargetVolume = 0.0f;
        }

        public void Update()
        {
            if (AudioSource.isPlaying)
            {
                // Lerp closes a deltaTime share of the remaining gap each frame. For example,
                // volume 1, target 0 and deltaTime 0.02 give 0.98, so fading slows near the
                // target.
                float newVol = Mathf.Lerp(AudioSource.volume, TargetVolume, Time.deltaTime);
                AudioSource.volume = newVol;
                if (newVol == 0.0f)
                {
                    AudioSource.Stop();
                }
            }
        }
    }
}
