/*
 * Static helpers for audio, scene loading, sprites, line renderers and particles. CopyComponent
 * clones a component onto another object by reflection. DetachAudio uses it to spawn a temporary
 * object that plays a clip and destroys itself when the clip ends, so the sound outlives its
 * source. FadeIn and FadeOut are called once per frame and return true on the call that finishes
 * the fade.
 */
using System.Reflection;

using UnityEngine;
using UnityEngine.SceneManagement;

public class CallingComponent
{
}

public class ComponentHelper
{
    ////////////////////
    // -=COPY CLASS=- //
    ////////////////////
    
    public static Component CopyComponent(Component original, GameObject destination)
    {
        // Adds an empty component of the same runtime type, then copies all public fields. After
        // that it copies only those public properties declared on that exact type that can be both
        // read and written and are not marked obsolete.
        System.Type type = original.GetType();
	     Component copy = destination.AddComponent(type);
	     // Copied fields can be restricted with BindingFlags
	     System.Reflection.FieldInfo[] fields = type.GetFields();
	     foreach (System.Reflection.FieldInfo field in fields)
	     {
		     field.SetValue(copy, field.GetValue(original));
	     }
	     // Engine components such as AudioSource keep their settings in properties
	     foreach (System.Reflection.PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
	     {
		     if (property.CanRead && property.CanWrite && !property.IsDefined(typeof(System.ObsoleteAttribute), true))
			     property.SetValue(copy, property.GetValue(original, null), null);
	     }
	     return copy;
    }
    
    public static void DetachAudio(GameObject parent, string name, int audioID, float volume = 0.5f)
    {
        // The new object holds copies of the parent's AudioManager and AudioSource, with the
        // volume overridden.
        GameObject sourceInScene = new GameObject(name);
        
        CopyComponent(parent.gameObject.GetComponent<AudioManager>(), sourceInScene);
        CopyComponent(parent.gameObject.GetComponent<AudioSource>(), sourceInScene);
        sourceInScene.GetComponent<AudioSource>().volume = volume;
        
        sourceInScene.transform.DetachChildren();
        sourceInScene.GetComponent<AudioManager>().PlayAudioPitchChange(audioID);
        // Destruction is delayed by the clip's length in seconds, indexed by the same audioID.
        Object.Destroy(sourceInScene, sourceInScene.GetComponent<AudioManager>().soundClips[audioID].length);
    }

    public static void AudioLoop(GameObject parent, int audioID, bool loop)
    {
        parent.GetComponent<AudioManager>().PlayAudioPitchChange(audioID);
        parent.gameObject.GetComponent<AudioSource>().loop = loop;
        
    }
    
    ////////////////////////////////////////
    // -=SOUND FADE IN AND OUT FUNCTIONS=- //
    ////////////////////////////////////////
    
    public static bool FadeOut(AudioSource source, float speed, float audioVolume) 
    {
        // Speeds below 0.01 are replaced by 0.1, so a zero speed cannot stall the fade.
        if (speed < 0.01f)
        {
            speed = 0.1f;
        }
        
        // Each call lowers the volume by speed times the frame time. Example: speed 0.5 at 60 fps
        // takes about two seconds from volume 1. At zero the source stops and its volume is reset
        // to audioVolume for the next play.
        if (source.volume > 0f) 
        {
            source.volume -= speed * Time.deltaTime;
            if(source.volume <= 0)
            {
                source.volume = audioVolume;
                source.Stop();
                return true;
            }
        }
        return false;
    }
 
    // Fade in to a certain volume, stopping at that volume.
    public static bool FadeIn(AudioSource source, float speed, float audioVolume) 
    {
        
        if (speed < 0.01f)
        {
            speed = 0.1f;
        }
        
        // Raises the volume by speed times the frame time and snaps it to audioVolume once
        // reached. It returns true only on the call that lands there, and false while below or
        // already at the level.
        if (source.volume < audioVolume) 
        {
            source.volume += speed * Time.deltaTime;
            if ((source.volume >= audioVolume || source.volume >= 1))
            {
                source.volume = audioVolume;
                return true;
            }
        }
        return false;
    }
    
    ///////////////////////////
    // -=LEVEL SELECTION=- //
    ///////////////////////////
    
    public static void NextLevel()
    {
        int currentScene = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene(currentScene+1, LoadSceneMode.Single);
    }
    
    public static void SelectLevel(int level)
    {
        if (level >= 0)
        {
            SceneManager.LoadScene(level, LoadSceneMode.Single);
        }
    }
    
    /////////////////////////////////////
    // -=PARTICLE SYSTEMS FUNCTIONS=- //
    /////////////////////////////////////
    
    public static void SetSpriteColor(GameObject _obj, Color _color)
    {
        _obj.GetComponent<SpriteRenderer>().color = _color;
    }
    
    /////////////////////////////////////
    //  -=OTHERS RANDOM FUNCTIONS=-    //
    /////////////////////////////////////
    
    public static void DrawLinePointsFromMousePosition(int pointNumber, LineRenderer lineRenderer)
    {
        // pointNumber is 1-based: values below 1 become 1, and the line point written is
        // pointNumber - 1.
        if (pointNumber <= 0) { pointNumber = 1; }
        
        Vector3 mousePos = new Vector3(0f, 0f, 0f);
        mousePos = Input.mousePosition;
        // z of 1 places the point one unit in front of the main camera for ScreenToWorldPoint.
        mousePos.z = 1;
        Vector3 wantedPos = Camera.main.ScreenToWorldPoint(mousePos);
        
        lineRenderer.SetPosition(pointNumber-1, wantedPos );
    }
    
    public static void DrawLinePointFromCustomPosition(int pointNumber, LineRenderer lineRenderer, Vector3 customPosition)
    {
        if (pointNumber <= 0) { pointNumber = 1; }
        
        lineRenderer.SetPosition(pointNumber-1, customPosition);
    }
    
    public static Vector3 GetMousePositionFromScreen()
    {
        Vector3 mousePos = new Vector3(0f, 0f, 0f);
        mousePos = Input.mousePosition;
        mousePos.z = 1;
        Vector3 wantedPos = Camera.main.ScreenToWorldPoint(mousePos);
        
        return wantedPos;
    }
    
    public static void PlayParticleEffect(ParticleSystem fx)
    {
        fx.Play();
        // Unparenting lets the effect stay where it is regardless of the parent's later movement.
        // Resetting the scale drops the scaling it carried from the parent.
        fx.gameObject.transform.parent = null;
        fx.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
