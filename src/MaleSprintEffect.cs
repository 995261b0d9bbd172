/*
 * Plays a sprint visual while MaleDataModel reports castingSprint. On the first such frame it
 * starts the particles and reveals three images in sequence. When the sprint ends it hides them
 * and resets didPlay, so the next sprint replays the effect.
 */
using System.Collections;
using UnityEngine;

public class MaleSprintEffect : MonoBehaviour
{
    public GameObject image1;
    public GameObject image2;
    public GameObject image3;

    public ParticleSystem sprint;

    MaleDataModel mDM;

    //Bool
    bool didPlay;

    private void Start()
    {
        mDM = GameController.gController.maleDM;
    }
    private void Update()
    {
        if (mDM.castingSprint && !didPlay)
        {  
            StartCoroutine(ShowFadeImages());
            sprint.Play();
            didPlay = true;
        }
        else if (!mDM.castingSprint && didPlay)
        {
            ShutOffImages();
            sprint.Stop();
        }
    }

    /// <summary>
    /// The images appear at 0, 0.1 and 0.2 seconds.
    /// </summary>
    IEnumerator ShowFadeImages()
    {
        image1.SetActive(true);
        
        yield return new WaitForSeconds(0.1f);
        image2.SetActive(true);
        
        yield return new WaitForSeconds(0.1f);
        image3.SetActive(true);

        StopAllCoroutines();
    }

    void ShutOffImages()
    {
        image1.SetActive(false);
        image2.SetActive(false);
        image3.SetActive(false);

        didPlay = false;
    }
}
