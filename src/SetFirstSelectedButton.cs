/*
 * Whenever this object is enabled, it clears the EventSystem selection and then selects itself on
 * the next OnGUI call.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SetFirstSelectedButton : MonoBehaviour
{
    GameObject firstButton;

    bool waitingToSelect;

    void Start()
    {
    }

    void Update()
    {

    }

    void OnEnable()
    {
        // Needs a Selectable on this object; the result is this same GameObject.
        firstButton = gameObject.GetComponent<Selectable>().gameObject;
        EventSystem.current.SetSelectedGameObject(null);
        waitingToSelect = true;
    }

    void OnGUI()
    {
        if (waitingToSelect)
        {
            waitingToSelect = false;
            EventSystem.current.SetSelectedGameObject(firstButton);
        }
    }
}
