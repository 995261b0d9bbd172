/*
 * Turns each character's interact axis from cInput into button edges once per frame. GetButton
 * holds one CharacterButtonState per Button: Down on the frame the axis leaves zero, Up on the
 * frame it returns to zero, and Hold and isPressed on every frame it stays non-zero.
 */
using System.Collections.Generic;
using UnityEngine;

public enum Button
{
    MaleInteract,
    FemaleInteract
}

public class InputCheck : MonoBehaviour
{
    [HideInInspector] public Dictionary<Button, CharacterButtonState> GetButton;

    void Awake()
    {
        GetButton = new Dictionary<Button, CharacterButtonState>();
        GetButton.Add(Button.MaleInteract, new CharacterButtonState());
        GetButton.Add(Button.FemaleInteract, new CharacterButtonState());
    }

    void Update()
    {
        CheckButton(Button.MaleInteract, "MaleInteract");
        CheckButton(Button.FemaleInteract, "FemaleInteract");
    }

    void CheckButton(Button _button, string _axis)
    {
        CharacterButtonState _state = GetButton[_button];
        bool _pressed = cInput.GetAxis(_axis) != 0;

        _state.Down = _pressed && !_state.isPressed;
        _state.Up = !_pressed && _state.isPressed;
        _state.Hold = _pressed;
        _state.isPressed = _pressed;
    }
}
