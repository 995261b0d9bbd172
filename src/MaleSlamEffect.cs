/*
 * Plays the male's slam landing effect. MaleStateMachine calls CastSpecialEffect when the male
 * lands from a slam, so the effect plays once per slam: it is placed at the male, faced by the
 * argument, and not played again until castingSlam has been cleared. The effect is a scene object
 * apart from the male, so his own flip does not turn it.
 */
using UnityEngine;

public class MaleSlamEffect : MonoBehaviour
{
    public ParticleSystem slam;

    MaleDataModel mDM;

    //Bool
    bool didPlay;

    private void Start()
    {
        mDM = GetComponent<MaleDataModel>();
    }

    private void Update()
    {
        if (!mDM.castingSlam)
        {
            didPlay = false;
        }
    }

    public void CastSpecialEffect(bool isFacingRight)
    {
        if (didPlay)
            return;

        slam.transform.position = transform.position;
        slam.transform.localScale = new Vector3(isFacingRight ? 1f : -1f, 1f, 1f);
        slam.Play();
        didPlay = true;
    }
}
