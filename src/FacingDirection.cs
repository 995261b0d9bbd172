/*
 * Holds an isFacingRight flag; its Start and Update do nothing.
 */
using UnityEngine;

public class FacingDirection : MonoBehaviour
{
    public bool isFacingRight;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
