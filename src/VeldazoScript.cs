/*
 * Empty subclass of Characters; it adds and overrides nothing.
 */
using UnityEngine;

public class VeldazoScript : Characters {


}
