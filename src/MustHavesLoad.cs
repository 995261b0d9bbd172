/*
 * Carried by each level scene. The first copy is kept across scene loads like the other must-haves
 * and later copies destroy themselves. When the level was opened without the must-haves (no
 * GameController or no characters yet, as from the main menu), it loads MasterScene on top.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MustHavesLoad : MonoBehaviour
{
    private static MustHavesLoad mustHaves;

    private void Awake()
    {
        if (mustHaves == null)
        {
            DontDestroyOnLoad(gameObject);
            mustHaves = this;

            if (GameController.gController == null || GameController.gController.male == null)
            {
                SceneManager.LoadSceneAsync("MasterScene", LoadSceneMode.Additive);
            }
        }
        else if (mustHaves != this)
        {
            Destroy(gameObject);
        }
    }
}
