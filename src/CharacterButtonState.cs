/*
 * Plain holder for one button's down, up, held and pressed flags.
 */
using UnityEngine;

public class CharacterButtonState
{
    public bool Down;
    public bool Up;
    public bool Hold;
    public bool isPressed;
}
