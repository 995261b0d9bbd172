/*
 * Spawns a box at every spawner when the lever is lowered and again when it is raised, once the
 * hopper's pullIndex has reached 4. hasSpawned records the lever position of the last spawn, so
 * each flip spawns once; pullIndex is reset and the connected doors are closed before the spawn.
 */
using UnityEngine;

public class ThrowBoxCreator : MonoBehaviour {

	public GameObject throwBox;

	public LeverTriggerGen2 ConnectedLever;
	private LeverTriggerGen2 Lever;

	private bool hasSpawned;

	public GreenDoor[] ConnectedDoors;

	
	public BoxHopper bHopper;

	public GameObject[] boxSpawners;

	// Use this for initialization
	void Start () {
		Lever = ConnectedLever.GetComponent<LeverTriggerGen2>();

	}
	
	// Update is called once per frame
	void Update () {
	
		if (bHopper.pullIndex >= 4) {
			if (Lever.isUp == false && hasSpawned == false) {

				bHopper.pullIndex = 0;
			

				for (int i = 0; i < ConnectedDoors.Length; i++) {
					ConnectedDoors[i].GetComponent<Animator>().SetBool("IsOpen", false);
					ConnectedDoors[i].GetComponent<Animator>().Play("Door Closed");
				}
				CreateBox ();

				hasSpawned = true;
			}else if (Lever.isUp == true && hasSpawned == true) {

				bHopper.pullIndex = 0;


				for (int i = 0; i < ConnectedDoors.Length; i++) {
					ConnectedDoors[i].GetComponent<Animator>().SetBool("IsOpen", false);
					ConnectedDoors[i].GetComponent<Animator>().Play("Door Closed");
				}
				CreateBox ();
				hasSpawned = false;
			}
		}

	}

	void CreateBox () {

		for (int i = 0; i < boxSpawners.Length; i++) {

			GameObject Temp;

			Temp = Instantiate(throwBox, boxSpawners[i].transform.position, boxSpawners[i].transform.rotation);

			// Each spawned box gets KillAnimalWithBox, so it destroys animals it hits fast enough.
			Temp.AddComponent<KillAnimalWithBox>();


		}
		
	}
}
