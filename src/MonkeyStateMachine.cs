/*
 * The monkey's own controller while the female is not whispering to it: each frame it keeps the
 * monkey's Animator idle and reads isFacingRight from the Spine skeleton's flip, which
 * AnimalWhisper sets while it drives the monkey (flipX means facing right). WhisperController
 * switches this component off when the female takes the monkey over, and
 * AnimalWhisper.ResetAnimal switches it back on when her control ends.
 */
using Spine.Unity;
using UnityEngine;

public class MonkeyStateMachine : MonoBehaviour
{
    public bool isFacingRight;

    private SkeletonAnimator skeletonAnimator;
    private Animator anim;

    void Start()
    {
        skeletonAnimator = GetComponent<SkeletonAnimator>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        anim.SetBool("isIdle", true);
        anim.SetBool("isWalking", false);

        isFacingRight = skeletonAnimator.skeleton.flipX;
    }
}
