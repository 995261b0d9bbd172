/*
 * Makes an obstacle that breaks when the male character touches it during sprint or slam, or when
 * a lethal boulder reaches it. Every frame, Update recomputes canBeCrushed from the male's ability
 * flags and the partSprint setting. The trigger handler then plays the hit animation, disables the
 * sprite's two colliders and destroys the object.
 */
using UnityEngine;

public class CrushableObject : MonoBehaviour
{
    [SerializeField] Animator Anim;
    [SerializeField] GameObject CrushableSprite;
    public bool partSprint;     //toggles between Male only crushable objects and Female/Male crushable objects
    public bool canBeCrushed;

    BoxCollider2D[] SpriteColliders;
    MaleDataModel male;
    BoulderBehavior boulderBHV;

    void Start()
    {
        male = GameController.gController.maleDM;
        // Only the first two colliders are used later, so the sprite needs at least two
        // BoxCollider2D components.
        SpriteColliders = CrushableSprite.GetComponents<BoxCollider2D>();
    }

    void Update()
    {
        Crushable();
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if(col.name == "Male Character" && canBeCrushed)
        {
            Anim.SetBool("Hit", true);
            SpriteColliders[0].enabled = false;
            SpriteColliders[1].enabled = false;
            // Destroyed at once, unlike the boulder path below, which waits 1.5 seconds.
            Destroy(this.gameObject);
            if(partSprint)
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("SFX_Power_Smash_01");
            }

        }

        if(col.GetComponent<BoulderBehavior>())
        {
            boulderBHV = col.GetComponent<BoulderBehavior>();
            if(boulderBHV.isLethal)
            {
                Anim.SetBool("Hit", true);
                SpriteColliders[0].enabled = false;
                SpriteColliders[1].enabled = false;
                Destroy(this.gameObject, 1.5f);
            }
        }
    }

    void Crushable()
    {
        // && binds tighter than ||, so this reads (sprint and partSprint) or (slam and not
        // partSprint).
        if(male.castingSprint && partSprint || male.castingSlam && !partSprint)  //Sprint crushes both Male and Female crushables. Slam crushes only Male crushables
        {
            canBeCrushed = true;
        }
        else
            canBeCrushed = false;
    }

    public bool GetCanBeCrushed()
    {
        return canBeCrushed;
    }
    /// <summary>
    /// Update recomputes canBeCrushed every frame, so a value set here holds only until the next
    /// Crushable call.
    /// </summary>
    public void SetCanBeCrushed(bool newVal)
    {
        if(newVal != canBeCrushed)
        {
            canBeCrushed = newVal;
        }
    }

}    //end of class
