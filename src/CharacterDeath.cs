/*
 * Handles a character death through static members. CharacterDied sets isDead, fires the "Death"
 * audio event, halves the time scale, and turns off the ComplexCamera and the GUI canvas. It then
 * zeroes and freezes both characters, centres the camera on the body and hands off to
 * RespawnCoroutine. ReenableCharacterMovement undoes the freeze and gives both characters 50
 * energy.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterDeath : MonoBehaviour
{
    public static bool screenIsDimming;
    public static bool screenIsBrightening;
    public static bool charactersAreMoving;
    public static GameObject GUICanvas;
    public static bool isDead;

    //--------------------------------------------------
    // ~Start
    //--------------------------------------------------
    private void Start()
    {
        // Static, so the last instance to start sets it; if no object named "GUI Amulet" exists it
        // stays null and CharacterDied skips hiding the GUI.
        GUICanvas = GameObject.Find("GUI Amulet");
    }

    public static void CharacterDied(GameObject character)
    {        
        isDead = true;
        
        MasterAudio.FireCustomEvent( "Death", character.transform, true );
        
        //start slowmotion by changing the time scale
        Time.timeScale = 0.5f;

        //disable the camera script
        Camera.main.GetComponent<ComplexCamera>().enabled = false;

        //disable gui
        if (GUICanvas != null)
        {
            GUICanvas.SetActive(false);
        }
    
        // ComplexCamera was disabled above, so the position and size set next are not overwritten
        // by its per-frame update.
        DisableCharacterMovement();

        MoveCameraToDeadCharacter(character);

        RespawnCoroutine.CharacterRespawn();
    }
    private static void MoveCameraToDeadCharacter(GameObject character)
    {
        // Keeps the camera's current z so only the view centre moves.
        Camera.main.transform.position = new Vector3(character.transform.position.x, character.transform.position.y, Camera.main.transform.position.z);
        Camera.main.orthographicSize = 300;
    }
    private static void DisableCharacterMovement()
    {
        MaleDataModel male = GameController.gController.maleDM;
        FemaleDataModel female = GameController.gController.femaleDM;

        male.Energy = 0;
        // Zero energy together with the freeze below stops both characters;
        // ReenableCharacterMovement restores 50.
        female.Energy = 0;

        male.FreezeMovement(true);
        female.FreezeMovement(true);
    }
    public static void ReenableCharacterMovement()
    {
        MaleDataModel male = GameController.gController.maleDM;
        FemaleDataModel female = GameController.gController.femaleDM;

        male.Energy = 50;
        female.Energy = 50;

        male.FreezeMovement(false);
        female.FreezeMovement(false);
    }
}
