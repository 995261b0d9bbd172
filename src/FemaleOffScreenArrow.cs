/*
 * Shows femaleArrow while this object's renderer is off every camera and hides it while on screen.
 * Whenever femaleDM.isWhisper is set, Update hides it regardless of visibility.
 */
using UnityEngine;

public class FemaleOffScreenArrow : MonoBehaviour {

    public GameObject femaleArrow;

    FemaleDataModel femaleDM;

    /// <summary>
    /// Set true by OnBecameInvisible and false by OnBecameVisible.
    /// </summary>
    bool isVisible;

	// Use this for initialization
	void Start () {
        femaleDM = GetComponent<FemaleDataModel>();
	}

	// Update is called once per frame
	void Update () {

        // Checked every frame, so whisper mode overrides the visibility callbacks.
        if (femaleDM.isWhisper)
        {
            femaleArrow.SetActive(false);
        }
        else if (isVisible && !femaleDM.isWhisper)
        {
            femaleArrow.SetActive(true);
        }
	}

    void OnBecameInvisible()
    {
        femaleArrow.SetActive(true);
        isVisible = true;
    }

    void OnBecameVisible()
    {
        femaleArrow.SetActive(false);
        isVisible = false;
    }
}
