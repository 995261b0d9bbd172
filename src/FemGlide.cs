/*
 * Slows the female character's descent while she is falling and her interact axis is held.
 */
using UnityEngine;

public class FemGlide : MonoBehaviour {

    public bool isFalling;

    bool canGlide;

    Rigidbody2D rigi;

	// Use this for initialization
	public void Start () {

        rigi = GetComponent<Rigidbody2D>();
        
    }
	
	// Update is called once per frame
	public void Update () {

        CheckForFalling();

        // For each frame the axis is held during a fall, gravityScale halves again and vertical
        // speed is divided by 1.2. For example, starting from 1, two frames give 0.5 and then
        // 0.25.
        if (isFalling && cInput.GetAxis("FemaleInteract") != 0)
        {
            rigi.gravityScale = rigi.gravityScale / 2f;
            rigi.velocity = new Vector2(rigi.velocity.x, rigi.velocity.y / 1.2f);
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
