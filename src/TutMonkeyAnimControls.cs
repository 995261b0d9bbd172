/*
 * Copies the monkey's state flags into animator parameters every frame: OnGround from the
 * MonkeyPathFinding check, the Spine skeleton flip from isFacingRight, and the jump, walk and idle
 * bools. Each branch only sets its own parameters. jumpEnter is never reset here, and when
 * isWalking and isIdle are both true, idle runs last and wins.
 */
using UnityEngine;

public class TutMonkeyAnimControls : MonoBehaviour
{
    public Animator anim;
    private Animation moverAnim;

    public Spine.Unity.SkeletonAnimator sA;

    public MonkeyPathFinding mPF;

    public bool isFacingRight;
    public bool isWalking, isIdle, enterJump;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
	AnimControls();
    }

    public void AnimControls() {
	anim.SetBool("OnGround", mPF.isOnGround);

	if (isFacingRight) { //Switch for direction
	    sA.skeleton.flipX = true;
	} else {
	    sA.skeleton.flipX = false;
	}

	if (enterJump) { //Basic jump anim
	    anim.SetBool("jumpEnter", true);
	    anim.SetBool("isIdle", false);
	    anim.SetBool("isWalking", false);
	}

	if (isWalking) { //While in walking state
	    anim.SetBool("isWalking", true);
	    anim.SetBool("isIdle", false);
	}

	if (isIdle) { //Return to idle
	    anim.SetBool("isIdle", true);
	    anim.SetBool("isWalking", false);
	}
    }
}
