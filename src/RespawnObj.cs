using UnityEngine;

public class RespawnObj : MonoBehaviour 
{
	//Whereever the boxes fall, this is what respawns them at the proper place
	public Transform respawnPos;
	private bool inLocation;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.name == "RespawnLocation")
		{
			inLocation = true;
			respawnPos = other.transform;
		}
		if (other.tag == "Danger" && inLocation)
		{
			gameObject.transform.position = respawnPos.position;
		}
	}

}
