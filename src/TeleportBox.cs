/*
 * Catches each "Grab"-tagged object that enters and sends it to the next posToGoTo in order;
 * arrayPos starts at -1, so the first object goes to index 0. The object is stopped, made
 * kinematic and untagged so it cannot trigger this again. It also gets a frictionless 151 by 129
 * box collider.
 */
using UnityEngine;

public class TeleportBox : MonoBehaviour 
{
	private GameObject box;
	private Rigidbody2D rigi;
	public Transform[] posToGoTo;
	private bool inFirstSpot;
	private int arrayPos = -1;

	// Use this for initialization
	void Start () 
	{
		arrayPos = -1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Grab")
		{
			rigi = other.GetComponent<Rigidbody2D>();
			arrayPos++;
			rigi.velocity = new Vector2(0, 0);
			rigi.freezeRotation = true;
			rigi.isKinematic = true;
			other.tag = "Untagged";
			other.GetComponent<Transform>().rotation = Quaternion.identity;
			BoxCollider2D col = other.gameObject.AddComponent<BoxCollider2D>();
			col.sharedMaterial = new PhysicsMaterial2D("BlockStairs");
			col.sharedMaterial.friction = 0;
			col.size = new Vector2(151, 129);
			other.transform.position = posToGoTo[arrayPos].position;
		}
	}
}
