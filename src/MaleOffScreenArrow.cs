/*
 * Shows maleArrow while this object's renderer is seen by no camera and hides it once seen. Update
 * also hides it whenever the female data model's isWhisper is set, and shows it again afterwards
 * if the object is still off-screen.
 */
using UnityEngine;

public class MaleOffScreenArrow : MonoBehaviour
{
    public GameObject maleArrow;
    FemaleDataModel femaleDM;
    bool isVisible;

    void Start()
    {
        femaleDM = GameController.gController.femaleDM;
    }

    void Update()
    {
        if (femaleDM.isWhisper)
        {
            maleArrow.SetActive(false);
        }
        else if (isVisible == true && femaleDM.isWhisper == false)
        {
            maleArrow.SetActive(true);
        }
    }

    void OnBecameInvisible()
    {
        if (maleArrow != null)
        {
            maleArrow.SetActive(true);
            isVisible = true;
        }
    }

    void OnBecameVisible()
    {
        if (maleArrow != null)
        {
            maleArrow.SetActive(false);
            isVisible = false;
        }
    }
}
