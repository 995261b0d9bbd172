/*
 * Keeps the first instance alive across scene loads and destroys the whole GameObject of any later
 * copy, such as one a reloaded scene brings back.
 */
using UnityEngine;

public class DoNotDestroyOnLoad : MonoBehaviour
{

    private static DoNotDestroyOnLoad doNotDestroy;
    private void Awake ()
    {
        if(doNotDestroy == null)
        {
            DontDestroyOnLoad(gameObject);
            doNotDestroy = this;
        }
        else if (doNotDestroy != this)
        {
            Destroy(gameObject);
            Debug.Log(this + " is destroyed");
        }
	}
	
	// Use this for initialization
	private void Start () {
	}

    // Update is called once per frame
	private void Update ()
    {
	}
}
