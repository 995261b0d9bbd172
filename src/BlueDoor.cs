/*
 * Keeps a door animation in step with one pressure plate: every frame the Animator's IsOpen flag
 * is set to the plate's pressed state.
 */
using UnityEngine;

public class BlueDoor : MonoBehaviour
{
    [SerializeField] bool isOpen;
    [SerializeField] GameObject ConnectedSwitch;
    Animator Anim;
    SwitchContactPlate Plate;

    public bool IsOpen
    {
        get
        {
            return isOpen;
        }

    }
   
    void Awake()
    {
        Anim = GetComponent<Animator>();
        // ConnectedSwitch must be assigned and must carry a SwitchContactPlate, because Update
        // reads Plate every frame.
        Plate = ConnectedSwitch.GetComponent<SwitchContactPlate>();
    }

    void Start()
    {
    }

    
    void Update()
    {
        if (Plate.isDepressed)
        {
            Anim.SetBool("IsOpen", true);
        }
        else
        {
            Anim.SetBool("IsOpen", false);
        }
    }
} //end of class
