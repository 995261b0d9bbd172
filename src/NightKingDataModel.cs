using UnityEngine;

public class NightKingDataModel : MonoBehaviour
{
	public bool maleWithinProxmity;
	public bool femaleWithinProximity;
	//Speed of the boss
	public float moveSpeed = 1.5f;
	private float maleDistance;
	private float femaleDistance;
	//Radius of our boss
	public float minimumDistance = 500f;
	GameObject male;
	GameObject female;
	// Use this for initialization
	void Start()
	{
		male = GameController.gController.male;
		female = GameController.gController.female;
	}

	// Update is called once per frame
	void Update()
	{
		//referring to position of boss and the characters
		maleDistance = Vector3.Distance(male.transform.position, transform.position);
		femaleDistance = Vector3.Distance(female.transform.position, transform.position);

		//If the characters are within the radius of the boss, bool is true, else bool is false
		if(maleDistance <= minimumDistance)
		{
			maleWithinProxmity = true;
		}
		else
		{
			maleWithinProxmity = false;
		}

		if(femaleDistance <= minimumDistance)
		{
			femaleWithinProximity = true;
		}
		else
		{
			femaleWithinProximity = false;
		}
	}

	public float GetMoveSpeed()
	{
		return moveSpeed;
	}
}
