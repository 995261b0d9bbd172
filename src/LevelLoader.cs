/*
 * A campfire trigger where both characters must sit before the next level is loaded. Once both are
 * in, Update dims the screen with the camera's vignette effect and plays this object's audio.
 * After the dimming finishes, a coroutine loads the scene additively. When loading is done it
 * raises startBrighten, and Update then fades the vignette out. At the end, the characters are
 * unfrozen, an older scene may be unloaded, the new scene becomes active and this component
 * removes itself.
 */
using DarkTonic.MasterAudio;
using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class LevelLoader : MonoBehaviour {

    /// <summary>
    /// Set in OnTriggerEnter2D and cleared in ReenableCharacterMovement.
    /// </summary>
    public bool maleIsIn, femaleIsIn;
    public static bool isLoadingNextLevel;
    MaleDataModel maleDM;
    FemaleDataModel femaleDM;
    bool screenIsDim, screenIsBright;
    bool startBrighten;
    public BoxCollider2D bCollider;
    AudioSource audioSource;
    SkeletonAnimation skeletonAnimation;

		[Tooltip("Build Index of the level to load")]
		public int levelToLoad;

    bool levelLoaderHasRun;

    void Start()
    {
        maleDM = GameController.gController.maleDM;
        femaleDM = GameController.gController.femaleDM;
        audioSource = GetComponent<AudioSource>();
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    void OnEnable()
    {
        // This reduces to levelToLoad equal to the current build index. For example, a loader with
        // levelToLoad 3 in scene 3 disables itself and its trigger so it cannot reload its own
        // scene.
        if (levelToLoad - 1 == SceneManager.GetActiveScene().buildIndex - 1)
        {
						this.enabled = false;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    void Update()
    {

        // Both trigger flags and both sitting flags must hold, and OnTriggerEnter2D sets each pair
        // together.
        if (femaleIsIn && maleIsIn && !isLoadingNextLevel && femaleDM.isSitting && maleDM.isSitting)
        {
            //Disable platform collider
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            //Disable night light collider too
            bCollider.enabled = false;

            DimScreenWhileLoading();

            // DimScreenWhileLoading runs every frame until screenIsDim, and levelLoaderHasRun
            // keeps the load coroutine from starting twice.
            if (screenIsDim && !levelLoaderHasRun)
            {
                StartCoroutine(LoadLevel());
                levelLoaderHasRun = true;

                //Animate burning out of fire
                skeletonAnimation.state.SetAnimation(0, "Burnt Out", true);
								MasterAudio.StopBus("Campfire");

                gameObject.transform.GetChild(0).gameObject.SetActive(false);
            }

            // startBrighten is raised only by LoadLevel after the scene has finished loading. From
            // then on, every frame stops coroutines and steps the fade-out.
            if (startBrighten)
            {
                StopAllCoroutines();

                //Fade out screen
                BrightenScreenAfterLoading();

            }

        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (other.name == "Male Character")
            {
                maleIsIn = true;
                //Make male not move
                maleDM.FreezeMovement(true);
                maleDM.isSitting = true;

            }


            if (other.name == "Female Character")
            {
                femaleIsIn = true;
                //Make female not move
                femaleDM.FreezeMovement(true);
                femaleDM.isSitting = true;
            }
        }

    }

    /// <summary>
    /// Undoes the freeze and sitting flags set in OnTriggerEnter2D for both characters.
    /// Destroy(this) removes only this component, not the GameObject.
    /// </summary>
    void ReenableCharacterMovement()
    {
        maleDM.isSitting = false;
        femaleDM.isSitting = false;
        maleDM.FreezeMovement(false);
        femaleDM.FreezeMovement(false);
        maleIsIn = false;
        femaleIsIn = false;
        isLoadingNextLevel = false;

        //Delete this script when done
        Destroy(this);
    }

    //Get Vignette and Chrome script, then enable script. Finally darken screen slowly
    void DimScreenWhileLoading()
    {
        var vignetteChrome = Camera.main.GetComponent<VignetteAndChromaticAberration>();

        // Intensity rises by 1 per second, so from 0 it reaches the clamp of 1 in about one
        // second.
        if (!screenIsDim)
        {
            if (!audioSource.isPlaying)
                audioSource.Play();

            vignetteChrome.enabled = true;

            vignetteChrome.intensity += 1f * Time.deltaTime;

            if (vignetteChrome.intensity >= 1f) {
                vignetteChrome.intensity = 1f;

                screenIsDim = true;
            }
        }
    }

    //Get Vignette and Chrome script, then just fade out the screen.
    void BrightenScreenAfterLoading()
    {
        var vignetteChrome = Camera.main.GetComponent<VignetteAndChromaticAberration>();

        if (!screenIsBright)
            vignetteChrome.intensity -= 1f * Time.deltaTime;

        // Once intensity drops to 0, the effect is turned off and the level handover finishes.
        if (vignetteChrome.intensity <= 0f) {
            vignetteChrome.intensity = 0f;

            vignetteChrome.enabled = false;

            screenIsBright = true;

            isLoadingNextLevel = true;


            // ReenableCharacterMovement destroys this component, but Unity defers destruction to
            // the end of the frame, so the unload and SetActiveScene below still run.
            ReenableCharacterMovement();

            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex >= 4)
            {
								// The scene two indices below the new one is unloaded, so a
								// levelToLoad of 6 unloads build index 4.
								UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(levelToLoad - 2);
            }

            //Set the loaded scene as active
						UnityEngine.SceneManagement.SceneManager.SetActiveScene(UnityEngine.SceneManagement.SceneManager.GetSceneByBuildIndex(levelToLoad));

        }
    }

    IEnumerator LoadLevel()
    {
        // Loading starts 3 seconds before the audio clip ends, so a 10-second clip begins the load
        // at 7 seconds.
        yield return new WaitForSeconds(audioSource.clip.length - 3);

				// Additive mode keeps the current scene and characters alive while the new scene
				// loads behind the dimmed screen.
				AsyncOperation async = SceneManager.LoadSceneAsync(levelToLoad, LoadSceneMode.Additive);

        // Wait until the asynchronous scene fully loads
        while (!async.isDone)
        {
            yield return null;
        }

        //Start brightening
        startBrighten = true;

        //When done loading stop all coroutines
        StopAllCoroutines();
    }

}
