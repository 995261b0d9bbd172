// Stand-in for cInput's Keys names (outside code). Keyboard and pad buttons carry the engine
// stand-in's KeyCode name; sticks and triggers are analog on a pad and have no key here.
public static class Keys
{
    public const string A = "A";
    public const string D = "D";
    public const string E = "E";
    public const string F = "F";
    public const string I = "I";
    public const string J = "J";
    public const string K = "K";
    public const string L = "L";
    public const string O = "O";
    public const string S = "S";
    public const string W = "W";
    public const string Alpha3 = "Alpha3";
    public const string Equals = "Equals";
    public const string Escape = "Escape";
    public const string Semicolon = "Semicolon";

    public const string XboxStart = "JoystickButton7";
    public const string XboxBumperLeft = "JoystickButton4";
    public const string XboxBumperRight = "JoystickButton5";
    public const string Xbox1A = "Joystick1Button0";
    public const string Xbox1X = "Joystick1Button2";
    public const string Xbox2A = "Joystick2Button0";
    public const string Xbox2X = "Joystick2Button2";

    public const string XboxTriggerLeft = "XboxTriggerLeft";
    public const string XboxTriggerRight = "XboxTriggerRight";
    public const string XboxLStickLeft = "XboxLStickLeft";
    public const string XboxLStickRight = "XboxLStickRight";
    public const string XboxLStickUp = "XboxLStickUp";
    public const string XboxLStickDown = "XboxLStickDown";
    public const string XboxRStickLeft = "XboxRStickLeft";
    public const string XboxRStickRight = "XboxRStickRight";
    public const string XboxRStickUp = "XboxRStickUp";
    public const string XboxRStickDown = "XboxRStickDown";
    public const string Xbox1LStickLeft = "Xbox1LStickLeft";
    public const string Xbox1LStickRight = "Xbox1LStickRight";
    public const string Xbox1LStickUp = "Xbox1LStickUp";
    public const string Xbox1LStickDown = "Xbox1LStickDown";
    public const string Xbox2LStickLeft = "Xbox2LStickLeft";
    public const string Xbox2LStickRight = "Xbox2LStickRight";
    public const string Xbox2LStickUp = "Xbox2LStickUp";
    public const string Xbox2LStickDown = "Xbox2LStickDown";
}
