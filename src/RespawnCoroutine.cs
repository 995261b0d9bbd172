/*
 * Brings both characters back after CharacterDeath.CharacterDied: after a short pause the screen
 * dims, both characters are put at the current checkpoint (at rest) while charactersAreMoving is up for one
 * frame so the puzzles reset, the screen brightens, and time, camera, GUI and movement come back.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static class RespawnCoroutine
{
    const float pauseTime = 0.5f;
    const float fadeSpeed = 2f;
    static StaticCoroutine runner;

    //one death brings one respawn, though both colliders of a character touch the hazard
    public static void CharacterRespawn()
    {
        if (runner != null && runner == StaticCoroutine.instance) return;
        runner = StaticCoroutine.instance;
        StaticCoroutine.DoCoroutine(Respawn(), () => runner = null);
    }

    static IEnumerator Respawn()
    {
        yield return new WaitForSeconds(pauseTime);

        //dim the screen
        ScreenOverlay screen = Camera.main.GetComponent<ScreenOverlay>();
        screen.enabled = true;
        CharacterDeath.screenIsDimming = true;
        while (screen.intensity < 1)
        {
            screen.intensity += fadeSpeed * Time.deltaTime;
            yield return null;
        }
        screen.intensity = 1;
        CharacterDeath.screenIsDimming = false;

        //move both characters to the checkpoint, stopped there, and let the puzzles reset for a frame
        GameController.gController.male.transform.position = GameController.gController.currentCheckPoint;
        GameController.gController.female.transform.position = GameController.gController.currentCheckPoint;
        GameController.gController.maleDM.body2D.velocity = Vector2.zero;
        GameController.gController.femaleDM.body2D.velocity = Vector2.zero;
        CharacterDeath.charactersAreMoving = true;
        yield return null;
        CharacterDeath.charactersAreMoving = false;

        //brighten the screen
        CharacterDeath.screenIsBrightening = true;
        while (screen.intensity > 0)
        {
            screen.intensity -= fadeSpeed * Time.deltaTime;
            yield return null;
        }
        screen.intensity = 0;
        screen.enabled = false;
        CharacterDeath.screenIsBrightening = false;

        Time.timeScale = 1;
        Camera.main.GetComponent<ComplexCamera>().enabled = true;
        if (CharacterDeath.GUICanvas != null)
        {
            CharacterDeath.GUICanvas.SetActive(true);
        }

        CharacterDeath.isDead = false;
        GameController.gController.maleDM.isDead = false;
        GameController.gController.femaleDM.isDead = false;
        CharacterDeath.ReenableCharacterMovement();
    }
}
