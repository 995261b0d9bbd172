/*
 * Starts the rising-water animation whenever a player enters this trigger, by setting the
 * Animator's RoomTriggered flag.
 */
using UnityEngine;

public class RisingWater : MonoBehaviour
{
    Animator Anim;
    [SerializeField] bool isTriggered;

    void Awake()
    {
        Anim = GetComponent<Animator>();
    }

    void Start ()
    {
		
	}

    void Update ()
    {
		
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            Anim.SetBool("RoomTriggered", true);
        }
    }

}  //end of class
