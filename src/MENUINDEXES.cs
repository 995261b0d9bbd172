/*
 * The panels of the pause menu, numbered as MenuManager numbers its panels, so UIController's
 * menuIndex can be compared against them.
 */
public enum MENUINDEXES
{
    PAUSE = 0,
    OPTIONS = 1,
    AUDIO = 3,
    DISPLAY = 4,
    CONTROLS = 5,
    EXIT = 6
}
