using UnityEngine;

public class Bullet : MonoBehaviour
{
    
    // Use this for initialization
    private void Start ()
    {	
	}
	
	// Update is called once per frame
	private void Update ()
    {	
	}

    void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }
}
