/*
 * Kills a player who collides with the water and resets the parent's water animation to idle,
 * clearing RoomTriggered so the water can be started again.
 */
using UnityEngine;

public class RisingWaterPlayerKiller : MonoBehaviour
{
    Animator Anim;

    void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "Player")
        {
            CharacterDeath.CharacterDied(col.gameObject);
            Anim.SetBool("RoomTriggered", false);
            Anim.Play("RisingWaterIdle");
        }
    }


    void Awake()
    {
        // The Animator is looked up on this object or its parents, so the water's animator may sit
        // on a parent object.
        Anim = GetComponentInParent<Animator>();
    }


    void Start ()
    {
		
	}

	void Update ()
    {
		
	}



} //end of class
