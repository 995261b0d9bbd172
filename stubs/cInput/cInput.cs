// Stand-in for the cInput library (outside code): actions bound to keys, axes made of two actions,
// button edges. Reads the keys of the engine stand-in (UnityEngine.Input). No device of its own.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class cInput
{
    class Axis
    {
        public string negative;
        public string positive;
        public float deadzone;
    }

    static readonly Dictionary<string, KeyCode[]> actions = new Dictionary<string, KeyCode[]>();
    static readonly Dictionary<string, Axis> axes = new Dictionary<string, Axis>();

    // Bindings live in the statics above; nothing to create.
    public static void Init()
    {
    }

    public static void SetKey(string action, string primary, string secondary = null)
    {
        actions[action] = new[] { ToKeyCode(primary), ToKeyCode(secondary) };
    }

    public static void ChangeKey(string action, string primary, string secondary)
    {
        SetKey(action, primary, secondary);
    }

    // An axis of one action reads 0..1, of two actions -1..1.
    public static void SetAxis(string axisName, string action)
    {
        SetAxis(axisName, null, action);
    }

    public static void SetAxis(string axisName, string negativeAction, string positiveAction)
    {
        axes[axisName] = new Axis { negative = negativeAction, positive = positiveAction };
    }

    public static void SetAxisDeadzone(string axisName, float deadzone)
    {
        axes[axisName].deadzone = deadzone;
    }

    // Keys are digital here, so an axis jumps to its value at once: gravity and sensitivity are accepted
    // and have nothing to smooth.
    public static void SetAxisGravity(string axisName, float gravity)
    {
    }

    public static void SetAxisSensitivity(string axisName, float sensitivity)
    {
    }

    public static float GetAxis(string axisName)
    {
        float value = GetAxisRaw(axisName);
        return value != 0f && Mathf.Abs(value) < axes[axisName].deadzone ? 0f : value;
    }

    public static float GetAxisRaw(string axisName)
    {
        if (!axes.TryGetValue(axisName, out Axis axis))
            return 0f;
        return (GetButton(axis.positive) ? 1f : 0f) - (GetButton(axis.negative) ? 1f : 0f);
    }

    public static bool GetButton(string action)
    {
        return Any(action, Input.GetKey);
    }

    public static bool GetButtonDown(string action)
    {
        return Any(action, Input.GetKeyDown);
    }

    public static bool GetButtonUp(string action)
    {
        return Any(action, Input.GetKeyUp);
    }

    static bool Any(string action, Func<KeyCode, bool> test)
    {
        if (action == null || !actions.TryGetValue(action, out KeyCode[] keys))
            return false;
        foreach (KeyCode key in keys)
            if (key != KeyCode.None && test(key))
                return true;
        return false;
    }

    // Keys names are KeyCode names; stick and trigger names match none and are never pressed.
    static KeyCode ToKeyCode(string name)
    {
        return name != null && Enum.TryParse(name, out KeyCode key) ? key : KeyCode.None;
    }
}
