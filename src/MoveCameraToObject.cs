/*
 * Pans the main camera to this object when a linked plate is held or a linked lever is pulled, and
 * freezes both players meanwhile. Update turns plate or lever state into isTurnedOn and latches
 * moveCam. It then eases the camera with ComplexCamera disabled until timer reaches waitTime,
 * after which it restores the camera and unfreezes the players. Releasing the plate (once a pan has
 * ended) or raising the lever resets timer and cameraMoved, so the pan can run again.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.Rendering;

public class MoveCameraToObject : MonoBehaviour
{
    public SwitchContactPlate ConnectedSwitch;
    public LeverTriggerGen2 ConnectedLever;


    SwitchContactPlate Plate;
    LeverTriggerGen2 Lever;


    float timer;

    public float waitTime = 4f;

    public float transitionSpeed = 1f;
    bool isTurnedOn;

    GameObject targetObject;

    bool cameraMoved;

    public bool moveCam;

    bool didFreeze;

    public Collider2D triggerCollider;

    NightKingTriggerHandler1 nkTriggerHandler1;
    // Start is called before the first frame update

    void Start()
    {
        // The pan target is always this GameObject, so the component must sit on the spot to
        // reveal.
        targetObject = gameObject;

        if (ConnectedSwitch != null)
        {
            Plate = ConnectedSwitch.GetComponent<SwitchContactPlate>();
        }

        if (ConnectedLever != null)
        {
            Lever = ConnectedLever.GetComponent<LeverTriggerGen2>();
        }

        if (triggerCollider != null)
        {
            nkTriggerHandler1 = triggerCollider.GetComponent<NightKingTriggerHandler1>();
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Plate != null)
        {
            if (Plate.isDepressed)
            {
                isTurnedOn = true;
            }

            else if (!moveCam)
            {
                isTurnedOn = false;
                cameraMoved = false;
                timer = 0f;
            }
        }

        // Checked after the plate, so when both are linked the lever's state decides isTurnedOn.
        if (Lever != null)
        {
            if (!Lever.isUp)
            {
                isTurnedOn = true;
                Lever.GetComponent<LeverTriggerGen2>().enabled = false;
            }
            else
            {
                isTurnedOn = false;
                cameraMoved = false;
                timer = 0f;
            }
        }

        if (isTurnedOn == true)
        {
            moveCam = true;
        }

        if (moveCam && !cameraMoved)
        {
            timer += Time.deltaTime;

            Camera.main.GetComponent<ComplexCamera>().enabled = false;
            Vector3 currentCameraPosition = Camera.main.transform.position;
            Vector3 targetCameraPosition = targetObject.transform.position;
            // t = transitionSpeed * deltaTime closes a fixed fraction of the gap each frame: at 1
            // and 60 fps about 1.7%. The camera eases in and may not arrive before waitTime. Z is
            // kept unchanged.
            Camera.main.transform.position = Vector3.Lerp(currentCameraPosition, new Vector3(targetCameraPosition.x, targetCameraPosition.y, currentCameraPosition.z), transitionSpeed * Time.deltaTime);

            // didFreeze makes FreezeMovement(true) run once per pan and lets the end block
            // unfreeze only players this script froze.
            if (!didFreeze)
            {
                GameController.gController.maleDM.FreezeMovement(true);
                GameController.gController.femaleDM.FreezeMovement(true);
                didFreeze = true;
            }
        }

        // timer is not cleared here, so this block repeats each frame until the plate or lever
        // resets it. Meanwhile cameraMoved blocks a new pan.
        if (timer >= waitTime)
        {
            cameraMoved = true;
            Camera.main.GetComponent<ComplexCamera>().enabled = true;

            if (didFreeze)
            {
                GameController.gController.maleDM.FreezeMovement(false);
                GameController.gController.femaleDM.FreezeMovement(false);
                didFreeze = false;
            }


            moveCam = false;
        }
    }
}
