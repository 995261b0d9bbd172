/*
 * Slows the female character's descent while she is falling and her interact axis is held.
 */
using UnityEngine;

public class FemGlide : MonoBehaviour {

    public bool isFalling;

    bool canGlide;

    bool isGliding;
    float priorGravityScale;

    Rigidbody2D rigi;

	// Use this for initialization
	public void Start () {

        rigi = GetComponent<Rigidbody2D>();
        
    }
	
	// Update is called once per frame
	public void Update () {

        CheckForFalling();

        // While the axis is held during a fall, gravityScale is half of what it was when the hold
        // began and vertical speed is divided by 1.2 each frame. When the hold or the fall ends,
        // the gravity comes back, unless something else (a climb) has set it since.
        if (isFalling && cInput.GetAxis("FemaleInteract") != 0)
        {
            if (!isGliding)
            {
                priorGravityScale = rigi.gravityScale;
                rigi.gravityScale = priorGravityScale / 2f;
                isGliding = true;
            }
            rigi.velocity = new Vector2(rigi.velocity.x, rigi.velocity.y / 1.2f);
        }
        else if (isGliding)
        {
            if (rigi.gravityScale == priorGravityScale / 2f)
                rigi.gravityScale = priorGravityScale;
            isGliding = false;
        }
        
    }

    public void CheckForFalling()
    {
        // Falling starts below -0.5 and ends only at zero or upward speed, so speeds between -0.5
        // and 0 keep the current state.
        if (rigi.velocity.y < -0.5f)
        {
            isFalling = true;
        }
        else if(rigi.velocity.y >= 0 && isFalling)
        {
            isFalling = false;
        }
    }
}
