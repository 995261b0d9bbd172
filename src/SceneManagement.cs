/*
 * When MasterScene is active at Awake, loads the Tutorial scene asynchronously on top of it,
 * leaving MasterScene loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagement : MonoBehaviour
{
    void Awake()
    {
        if (SceneManager.GetActiveScene().name == "MasterScene")
        {
            SceneManager.LoadSceneAsync("Tutorial", LoadSceneMode.Additive);
        }
    }

	void Start ()
    {
	}

	void Update ()
    {
	}
}
