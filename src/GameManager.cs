/*
 * Reloads the active scene on request. Each frame it also sets a flag while the Fire1 axis is
 * non-zero and clears it when the axis returns to zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public void RestartLevel()
    {
        int currentScene = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene(currentScene, LoadSceneMode.Single);
    }

    bool m_isAxisInUse = false;

    void Update()
    {
        if (Input.GetAxisRaw("Fire1") != 0)
        {
            if (m_isAxisInUse == false)
            {
                m_isAxisInUse = true;
            }
        }

        // If the input is no longer detected, set the flag to false
        if (Input.GetAxisRaw("Fire1") == 0)
        {
            m_isAxisInUse = false;
        }
    }
}
