/*
 * Defines the named cInput controls for two characters and switches them between a one-controller
 * layout and a two-controller co-op layout. A single persistent instance initializes cInput in
 * Awake, and Start registers the layout that isCoOp selects. Update then watches isCoOp, so a
 * change at runtime rebinds every control through the on-the-fly methods. Two flags make each
 * switch run once per change instead of every frame. Keyboard keys are the same in both layouts,
 * and only the controller bindings move.
 */
using UnityEngine;

public class NewInput : MonoBehaviour
{

    /// <summary>
    /// Update reads this every frame, so flipping it at runtime triggers a rebind on the next
    /// frame.
    /// </summary>
    public bool isCoOp;

    public static NewInput newInputSettings;

    /// <summary>
    /// Both flags start false, so the first Update runs the on-the-fly method that matches isCoOp
    /// right after Start. That first call is also the first time SharedControls gets registered.
    /// </summary>
    private bool didSwitchToCoop = false;
    private bool didSwitchToSolo = false;

    private void Awake()
    {
        if(newInputSettings == null)
        {
            // The first instance persists across scenes. A duplicate is destroyed, but cInput.Init
            // below still runs for it.
            DontDestroyOnLoad(gameObject);
            newInputSettings = this;
        }
        else if(newInputSettings != this)
        {
            Destroy(gameObject);
        }

        // Init runs in Awake so that cInput is ready before Start registers any keys.
        cInput.Init();
    }

    // Use this for initialization
    void Start ()
    {
		if(isCoOp)
        {
            CoopControls();
        }
        else
        {
            SinglePlayerControls();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {

        // At most one branch fires. Setting one flag and clearing the other lets the opposite
        // branch fire again when isCoOp changes back. For example, if isCoOp goes true, false,
        // true, then OnTheFlySolo and OnTheFlyCoOp each run once after the initial call.
        if (isCoOp && didSwitchToCoop == false)
        {
            OnTheFlyCoOp();
            didSwitchToCoop = true;
            didSwitchToSolo = false;
        }

        else if (!isCoOp && didSwitchToSolo == false)
        {
            OnTheFlySolo();
            didSwitchToSolo = true;
            didSwitchToCoop = false;
        }      
    }

    /// <summary>
    /// Solo layout: one controller drives both characters. The male uses the left stick, left
    /// bumper and left trigger. Each SetKey lists the controller input first and the keyboard key
    /// second.
    /// </summary>
    void SinglePlayerControls()
    {
        //Male Controls

        cInput.SetKey("MaleLeft", Keys.XboxLStickLeft, Keys.S);
        cInput.SetKey("MaleRight", Keys.XboxLStickRight, Keys.F);
        // SetAxis takes the negative input before the positive one, so MaleLeft reads as negative
        // and MaleRight as positive.
        cInput.SetAxis("MaleHorizontal", "MaleLeft", "MaleRight");
        // Input below 0.21 is ignored, which filters small stick movement. Gravity and sensitivity
        // of 1000 make the axis reach its value and drop back almost at once instead of ramping.
        cInput.SetAxisDeadzone("MaleHorizontal", 0.21f);
        cInput.SetAxisGravity("MaleHorizontal", 1000);
        cInput.SetAxisSensitivity("MaleHorizontal", 1000);

        cInput.SetKey("MaleUp", Keys.XboxLStickUp, Keys.E);
        cInput.SetKey("MaleDown", Keys.XboxLStickDown, Keys.D);
        // Down is passed first, so down reads negative and up positive.
        cInput.SetAxis("MaleVertical", "MaleDown", "MaleUp");
        cInput.SetAxisDeadzone("MaleVertical", 0.21f);
        cInput.SetAxisGravity("MaleVertical", 1000);
        cInput.SetAxisSensitivity("MaleVertical", 1000);

        cInput.SetKey("MaleJump", Keys.XboxBumperLeft, Keys.W);

        cInput.SetKey("MaleInt", Keys.XboxTriggerLeft, Keys.A);
        // Interact is built as an axis from a single input, so the trigger can be read as an axis
        // value while the A key also drives it.
        cInput.SetAxis("MaleInteract", "MaleInt");
        cInput.SetAxisDeadzone("MaleInteract", 0.21f);
        cInput.SetAxisGravity("MaleInteract", 1000);
        cInput.SetAxisSensitivity("MaleInteract", 1000);

        //Female Controls

        cInput.SetKey("FemaleLeft", Keys.XboxRStickLeft, Keys.J);
        cInput.SetKey("FemaleRight", Keys.XboxRStickRight, Keys.L);
        cInput.SetAxis("FemaleHorizontal", "FemaleLeft", "FemaleRight");
        cInput.SetAxisDeadzone("FemaleHorizontal", 0.21f);
        cInput.SetAxisGravity("FemaleHorizontal", 1000);
        cInput.SetAxisSensitivity("FemaleHorizontal", 1000);

        cInput.SetKey("FemaleUp", Keys.XboxRStickUp, Keys.I);
        cInput.SetKey("FemaleDown", Keys.XboxRStickDown, Keys.K);
        cInput.SetAxis("FemaleVertical", "FemaleDown", "FemaleUp");
        cInput.SetAxisDeadzone("FemaleVertical", 0.21f);
        cInput.SetAxisGravity("FemaleVertical", 1000);
        cInput.SetAxisSensitivity("FemaleVertical", 1000);

        // Jump is a plain button with no axis, for both characters.
        cInput.SetKey("FemaleJump", Keys.XboxBumperRight, Keys.O);

        cInput.SetKey("FemaleInt", Keys.XboxTriggerRight, Keys.Semicolon);
        cInput.SetAxis("FemaleInteract", "FemaleInt");
        cInput.SetAxisDeadzone("FemaleInteract", 0.21f);
        cInput.SetAxisGravity("FemaleInteract", 1000);
        cInput.SetAxisSensitivity("FemaleInteract", 1000);
    }

    /// <summary>
    /// Co-op layout: controller 1 drives the male and controller 2 the female, each with its left
    /// stick, A to jump and X to interact. The keyboard keys match the solo layout, so keyboard
    /// play works the same in either mode.
    /// </summary>
    void CoopControls()
    {
        //Male Controls

        cInput.SetKey("MaleLeft", Keys.Xbox1LStickLeft, Keys.S);
        cInput.SetKey("MaleRight", Keys.Xbox1LStickRight, Keys.F);
        cInput.SetAxis("MaleHorizontal", "MaleLeft", "MaleRight");
        cInput.SetAxisDeadzone("MaleHorizontal", 0.21f);
        cInput.SetAxisGravity("MaleHorizontal", 1000);
        cInput.SetAxisSensitivity("MaleHorizontal", 1000);

        cInput.SetKey("MaleUp", Keys.Xbox1LStickUp, Keys.E);
        cInput.SetKey("MaleDown", Keys.Xbox1LStickDown, Keys.D);
        cInput.SetAxis("MaleVertical", "MaleDown", "MaleUp");
        cInput.SetAxisDeadzone("MaleVertical", 0.21f);
        cInput.SetAxisGravity("MaleVertical", 1000);
        cInput.SetAxisSensitivity("MaleVertical", 1000);

        cInput.SetKey("MaleJump", Keys.Xbox1A, Keys.W);

        cInput.SetKey("MaleInt", Keys.Xbox1X, Keys.A);
        cInput.SetAxis("MaleInteract", "MaleInt");
        cInput.SetAxisDeadzone("MaleInteract", 0.21f);
        cInput.SetAxisGravity("MaleInteract", 1000);
        cInput.SetAxisSensitivity("MaleInteract", 1000);

        //Female Controls

        cInput.SetKey("FemaleLeft", Keys.Xbox2LStickLeft, Keys.J);
        // The Xbox2 inputs take the female's stick and buttons from the second controller.
        cInput.SetKey("FemaleRight", Keys.Xbox2LStickRight, Keys.L);
        cInput.SetAxis("FemaleHorizontal", "FemaleLeft", "FemaleRight");
        cInput.SetAxisDeadzone("FemaleHorizontal", 0.21f);
        cInput.SetAxisGravity("FemaleHorizontal", 1000);
        cInput.SetAxisSensitivity("FemaleHorizontal", 1000);

        cInput.SetKey("FemaleUp", Keys.Xbox2LStickUp, Keys.I);
        cInput.SetKey("FemaleDown", Keys.Xbox2LStickDown, Keys.K);
        cInput.SetAxis("FemaleVertical", "FemaleDown", "FemaleUp");
        cInput.SetAxisDeadzone("FemaleVertical", 0.21f);
        cInput.SetAxisGravity("FemaleVertical", 1000);
        cInput.SetAxisSensitivity("FemaleVertical", 1000);

        cInput.SetKey("FemaleJump", Keys.Xbox2A, Keys.O);

        cInput.SetKey("FemaleInt", Keys.Xbox2X, Keys.Semicolon);
        cInput.SetAxis("FemaleInteract", "FemaleInt");
        cInput.SetAxisDeadzone("FemaleInteract", 0.21f);
        cInput.SetAxisGravity("FemaleInteract", 1000);
        cInput.SetAxisSensitivity("FemaleInteract", 1000);
    }

    /// <summary>
    /// Runtime switch back to the solo layout. It repeats SinglePlayerControls but rebinds the
    /// already defined inputs with ChangeKey, after first registering the shared keys.
    /// </summary>
    void OnTheFlySolo()
    {

        SharedControls();

        //Male Controls

        cInput.ChangeKey("MaleLeft", Keys.XboxLStickLeft, Keys.S);
        cInput.ChangeKey("MaleRight", Keys.XboxLStickRight, Keys.F);
        // The axis is set again after its keys change, with the same deadzone, gravity and
        // sensitivity as at startup.
        cInput.SetAxis("MaleHorizontal", "MaleLeft", "MaleRight");
        cInput.SetAxisDeadzone("MaleHorizontal", 0.21f);
        cInput.SetAxisGravity("MaleHorizontal", 1000);
        cInput.SetAxisSensitivity("MaleHorizontal", 1000);

        cInput.ChangeKey("MaleUp", Keys.XboxLStickUp, Keys.E);
        cInput.ChangeKey("MaleDown", Keys.XboxLStickDown, Keys.D);
        cInput.SetAxis("MaleVertical", "MaleDown", "MaleUp");
        cInput.SetAxisDeadzone("MaleVertical", 0.21f);
        cInput.SetAxisGravity("MaleVertical", 1000);
        cInput.SetAxisSensitivity("MaleVertical", 1000);

        cInput.ChangeKey("MaleJump", Keys.XboxBumperLeft, Keys.W);

        cInput.ChangeKey("MaleInt", Keys.XboxTriggerLeft, Keys.A);
        cInput.SetAxis("MaleInteract", "MaleInt");
        cInput.SetAxisDeadzone("MaleInteract", 0.21f);
        cInput.SetAxisGravity("MaleInteract", 1000);
        cInput.SetAxisSensitivity("MaleInteract", 1000);

        //Female Controls

        cInput.ChangeKey("FemaleLeft", Keys.XboxRStickLeft, Keys.J);
        cInput.ChangeKey("FemaleRight", Keys.XboxRStickRight, Keys.L);
        cInput.SetAxis("FemaleHorizontal", "FemaleLeft", "FemaleRight");
        cInput.SetAxisDeadzone("FemaleHorizontal", 0.21f);
        cInput.SetAxisGravity("FemaleHorizontal", 1000);
        cInput.SetAxisSensitivity("FemaleHorizontal", 1000);

        cInput.ChangeKey("FemaleUp", Keys.XboxRStickUp, Keys.I);
        cInput.ChangeKey("FemaleDown", Keys.XboxRStickDown, Keys.K);
        cInput.SetAxis("FemaleVertical", "FemaleDown", "FemaleUp");
        cInput.SetAxisDeadzone("FemaleVertical", 0.21f);
        cInput.SetAxisGravity("FemaleVertical", 1000);
        cInput.SetAxisSensitivity("FemaleVertical", 1000);

        cInput.ChangeKey("FemaleJump", Keys.XboxBumperRight, Keys.O);

        cInput.ChangeKey("FemaleInt", Keys.XboxTriggerRight, Keys.Semicolon);
        cInput.SetAxis("FemaleInteract", "FemaleInt");
        cInput.SetAxisDeadzone("FemaleInteract", 0.21f);
        cInput.SetAxisGravity("FemaleInteract", 1000);
        cInput.SetAxisSensitivity("FemaleInteract", 1000);
    }

    /// <summary>
    /// Runtime switch to the co-op layout. It mirrors CoopControls with ChangeKey, after
    /// registering the shared keys.
    /// </summary>
    void OnTheFlyCoOp()
    {
        SharedControls();

        //Male Controls

        cInput.ChangeKey("MaleLeft", Keys.Xbox1LStickLeft, Keys.S);
        cInput.ChangeKey("MaleRight", Keys.Xbox1LStickRight, Keys.F);
        cInput.SetAxis("MaleHorizontal", "MaleLeft", "MaleRight");
        cInput.SetAxisDeadzone("MaleHorizontal", 0.21f);
        cInput.SetAxisGravity("MaleHorizontal", 1000);
        cInput.SetAxisSensitivity("MaleHorizontal", 1000);

        cInput.ChangeKey("MaleUp", Keys.Xbox1LStickUp, Keys.E);
        cInput.ChangeKey("MaleDown", Keys.Xbox1LStickDown, Keys.D);
        cInput.SetAxis("MaleVertical", "MaleDown", "MaleUp");
        cInput.SetAxisDeadzone("MaleVertical", 0.21f);
        cInput.SetAxisGravity("MaleVertical", 1000);
        cInput.SetAxisSensitivity("MaleVertical", 1000);

        cInput.ChangeKey("MaleJump", Keys.Xbox1A, Keys.W);

        cInput.ChangeKey("MaleInt", Keys.Xbox1X, Keys.A);
        cInput.SetAxis("MaleInteract", "MaleInt");
        cInput.SetAxisDeadzone("MaleInteract", 0.21f);
        cInput.SetAxisGravity("MaleInteract", 1000);
        cInput.SetAxisSensitivity("MaleInteract", 1000);

        //Female Controls

        cInput.ChangeKey("FemaleLeft", Keys.Xbox2LStickLeft, Keys.J);
        cInput.ChangeKey("FemaleRight", Keys.Xbox2LStickRight, Keys.L);
        cInput.SetAxis("FemaleHorizontal", "FemaleLeft", "FemaleRight");
        cInput.SetAxisDeadzone("FemaleHorizontal", 0.21f);
        cInput.SetAxisGravity("FemaleHorizontal", 1000);
        cInput.SetAxisSensitivity("FemaleHorizontal", 1000);

        cInput.ChangeKey("FemaleUp", Keys.Xbox2LStickUp, Keys.I);
        cInput.ChangeKey("FemaleDown", Keys.Xbox2LStickDown, Keys.K);
        cInput.SetAxis("FemaleVertical", "FemaleDown", "FemaleUp");
        cInput.SetAxisDeadzone("FemaleVertical", 0.21f);
        cInput.SetAxisGravity("FemaleVertical", 1000);
        cInput.SetAxisSensitivity("FemaleVertical", 1000);

        cInput.ChangeKey("FemaleJump", Keys.Xbox2A, Keys.O);

        cInput.ChangeKey("FemaleInt", Keys.Xbox2X, Keys.Semicolon);
        cInput.SetAxis("FemaleInteract", "FemaleInt");
        cInput.SetAxisDeadzone("FemaleInteract", 0.21f);
        cInput.SetAxisGravity("FemaleInteract", 1000);
        cInput.SetAxisSensitivity("FemaleInteract", 1000);

    }

    /// <summary>
    /// Pause, GodMode and FreezeTest are the same in both modes. They are registered only from the
    /// on-the-fly methods, so this code defines them from the first frame on rather than during
    /// Start.
    /// </summary>
    void SharedControls()
    {
        // Pause takes Escape first and the controller's Start button second. The other two keys
        // have keyboard bindings only.
        cInput.SetKey("Pause", Keys.Escape, Keys.XboxStart);
        cInput.SetKey("GodMode", Keys.Equals);
        cInput.SetKey("FreezeTest", Keys.Alpha3);
    }
}
