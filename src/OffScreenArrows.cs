/*
 * Points an arrow at an off-screen character and pins it to the screen edge in that direction.
 * Update picks the male as target when his MeshRenderer is not visible, otherwise the female; when
 * both are visible the previous target is kept. LateUpdate then rotates and places the arrow.
 */
using UnityEngine;

public class OffScreenArrows : MonoBehaviour
{
    GameObject male;
    GameObject female;
    MaleDataModel maleDM;
    FemaleDataModel femaleDM;
    Transform target;

    void Start()
    {
        male = GameController.gController.male;
        female = GameController.gController.female;
    }

    void Update()
    {
        if (!male.GetComponent<MeshRenderer>().isVisible)
        {
            target = male.transform;
        }
        else if (!female.GetComponent<MeshRenderer>().isVisible)
        {
            target = female.transform;
        }
    }

    void LateUpdate()
    {
        FollowOffscreenCharacter();
        UpdateArrowPosition();
    }

    void FollowOffscreenCharacter()
    {
        if (target != null)
        {
            Vector3 dir = target.transform.position - transform.position;
            dir.Normalize();

            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            // Atan2 gives the angle from +x, and subtracting 90 degrees turns the arrow's local up
            // axis toward the target.
            transform.rotation = Quaternion.Euler(0, 0, angle - 90);
        }
    }

    void UpdateArrowPosition()
    {
        if (target != null)
        {
            Vector3 checkOffScreen = Camera.main.WorldToViewportPoint(target.transform.position);
            checkOffScreen.x -= 0.5f;
            checkOffScreen.y -= 0.5f;
            checkOffScreen.z = 0;

            // Atan2(x, y) measures from the viewport's up axis, so sin and cos place the arrow on
            // a circle of radius 0.5 about the centre. A target straight to the right gives 90
            // degrees and lands at (1, 0.5).
            float angle = Mathf.Atan2(checkOffScreen.x, checkOffScreen.y);
            checkOffScreen.x = 0.5f * Mathf.Sin(angle) + 0.5f;
            checkOffScreen.y = 0.5f * Mathf.Cos(angle) + 0.5f;

            checkOffScreen.y = Mathf.Clamp(checkOffScreen.y, 0.01f, 0.95f);
            checkOffScreen.z = Camera.main.nearClipPlane + .5f;

            transform.position = Camera.main.ViewportToWorldPoint(checkOffScreen);
        }
    }
}
