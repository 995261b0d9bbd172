/*
 * Loads the scene at buildIndex either automatically after autoLoadNextLevelAfter seconds or, when
 * onlyLoadAfterButtonPress is set, on any key press.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadNextLevelAfterTime : MonoBehaviour {

    public bool onlyLoadAfterButtonPress;
    public float autoLoadNextLevelAfter;
    public int buildIndex;

	// Use this for initialization
	void Start () {
        // Invoke finds LoadNextLevel by its string name, so renaming the method stops the timed
        // load without a compile error.
        if(!onlyLoadAfterButtonPress)
            Invoke("LoadNextLevel", autoLoadNextLevelAfter);
	}
	
	// Update is called once per frame
	void Update () {
        if(onlyLoadAfterButtonPress && Input.anyKeyDown)
        {
          SceneManager.LoadScene(buildIndex);
        }
	}

    void LoadNextLevel()
    {
        SceneManager.LoadScene(buildIndex);
    }
}
