/*
 * Handles a waypoint trigger on the monkey guide's path. At a final waypoint, a player entering
 * plays the receive effect, shows the amulet GUI, disables the amulet text box's collider and
 * hides the amulet art. It then turns off its own circle collider so the handover happens once. A
 * stop waypoint disables this script when something on the Monkey layer enters.
 */
using UnityEngine;

public class MonkeyWayPoints : MonoBehaviour {
    TutMonkeyAnimControls animControls;

    public bool isMonkeyStop, isFinal;

    public GameObject AmuletTextBox, amuletart;

    GameObject amuletGUI;
    public ParticleSystem receiveEffect;
    Animator monkeyMoverAnim;

    // Use this for initialization
    void Start() {
        // Needs an object named "GUI Amulet" with at least one child in the scene at Start.
        amuletGUI = GameObject.Find("GUI Amulet").transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update() {

    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player" && isFinal) {
            receiveEffect.Play();
            amuletGUI.SetActive(true);
            AmuletTextBox.GetComponent<BoxCollider2D>().enabled = false;
            amuletart.SetActive(false);
            GetComponent<CircleCollider2D>().enabled = false;
            this.enabled = false;
        } 

        if (other.gameObject.layer == LayerMask.NameToLayer("Monkey") && isMonkeyStop) {
            this.enabled = false;
        }
    }
}
