/*
 * Moves the boss between navPoints with a two-state machine whose handlers are looked up in a
 * dictionary each frame. IDLE waits idleTime, then takes the last target as the start and
 * navPoints[navIndex] as the goal. MOVE lerps between those two points and then returns to IDLE.
 * Touching a WayPoint advances the index and mirrors the sprite; touching a player kills that
 * player.
 */
using System.Collections.Generic;
using UnityEngine;

public class NightKingBehavior : MonoBehaviour
{
	public Transform[] navPoints;
	private int navIndex;
	private Vector2 nextNavPoint;
	private Vector2 lastNavPoint;
	public float idleTime = .3f;
	private NightKingDataModel bossData;
	private Rigidbody2D rigi;

	private float timer;
	private float lengthAlongPath;
	public ParticleSystem nightKingSmoke;
	private bool canSpawn = true;


	Dictionary<MovingStates, System.Action> fsm = new Dictionary<MovingStates, System.Action>();
	/// <summary>
	/// curState starts at IDLE, the enum's first value, so the boss waits idleTime before its first
	/// move.
	/// </summary>
	MovingStates curState;
	//Use this for initialization
	void Start()
	{
		bossData = GetComponent<NightKingDataModel>();
		navIndex = 0;
		rigi = GetComponent<Rigidbody2D>();
		rigi.isKinematic = true;
		nextNavPoint = gameObject.transform.position;
		

		fsm.Add(MovingStates.IDLE, IdleState);
		fsm.Add(MovingStates.MOVE, MoveState);
	}

	// Update is called once per frame
	void Update()
	{
		fsm[curState]();

	}

	void SetStates(MovingStates newState)
	{
		if (newState != curState)
		{
			curState = newState;
		}
	}

	void IdleState()
	{
		timer += Time.deltaTime;
		if (timer >= idleTime)
		{
			timer = 0;
			lastNavPoint = nextNavPoint;
			nextNavPoint = navPoints[navIndex].transform.position;
			SetStates(MovingStates.MOVE);
		}
	}
	//Flip boss by flipping the scale
	void FlipBossScale()
	{
		Vector3 newScale = transform.localScale;
		newScale.x *= -1;
		transform.localScale = newScale;
	}

	void MoveState()
	{
		//Reference the speed of the boss
		lengthAlongPath += bossData.GetMoveSpeed() * Time.deltaTime;
		// lengthAlongPath is the Lerp factor, so each leg takes the same time whatever its length:
		// with moveSpeed 1.5 it grows by 0.025 per frame at 60 fps and a leg lasts about 0.67 s.
		if (lengthAlongPath < 1)
		{
			Move();
		}
		else
		{
			lengthAlongPath = 0;
			SetStates(MovingStates.IDLE);
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "WayPoint")
		{
			PatrolForward();
			FlipBossScale();
		}
		if (other.tag == "Player")
		{
			CharacterDeath.CharacterDied(other.gameObject);
		}
	}
	private void OnCollisionEnter2D(Collision2D other)
	{
	}

	void PatrolForward()
	{
		// navIndex advances only when a WayPoint trigger is touched, not when a leg ends, and
		// wraps to 0 after the last point.
		navIndex++;
		if (navIndex >= navPoints.Length)
		{
			canSpawn = false;
			navIndex = 0;
		}
	}

	void Move()
	{
		gameObject.transform.position = Vector2.Lerp(lastNavPoint, nextNavPoint, lengthAlongPath);
	}



	enum MovingStates
	{
		IDLE,
		MOVE,
	}
}
