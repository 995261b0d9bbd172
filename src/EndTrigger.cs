/*
 * Hides the listed text objects at start. When a Player-tagged collider enters, it plays sound 2
 * and shows the first text. After 2.5 s it shows the second text and plays sound 0, and 4 s later
 * it loads the next level if allowed. textGUI needs at least two entries.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;	
using UnityEngine.UI;

using TMPro;
using DG.Tweening;

public class EndTrigger : MonoBehaviour
{	
	public GameObject[] textGUI;
	
	public bool nextLevelAvailable;

    void Start()
    {
    	for ( var t = 0; t < textGUI.Length; t++ )
    	{
    		if ( textGUI[t] != null )
    			textGUI[t].gameObject.SetActive(false);
    	}
    }
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "Player") {
			this.GetComponent<AudioManager>().PlayAudioPitchChange(2);
			textGUI[0].gameObject.SetActive(true);
			StartCoroutine(RestartText());
		}
	}

	IEnumerator RestartText()
	{
		yield return new WaitForSeconds(2.5f);
		textGUI[1].gameObject.SetActive(true);
		this.GetComponent<AudioManager>().PlayAudioPitchChange(0);
		yield return new WaitForSeconds(4f);
		
		if (nextLevelAvailable == true)
		{
			ComponentHelper.NextLevel();
		}
	}
}
