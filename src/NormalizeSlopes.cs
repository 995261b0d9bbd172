/*
 * While the character is grounded, casts a row of downward rays under it each frame to detect
 * sloped ground. The rays are spread evenly from the origin offset to the end offset. For each hit
 * whose normal has a sideways part above 0.1, it shifts horizontal velocity against that sideways
 * part and moves the body vertically along the slope.
 */
using UnityEngine;

public class NormalizeSlopes : MonoBehaviour
{
	
	Characters character;
	
	[SerializeField] int splitCollisions = 2;
	
	[SerializeField] Vector2 collisionBottomPositionOrigin = new Vector2(-37, 30);
	[SerializeField] Vector2 collisionBottomPositionEnd = new Vector2(482, -4);
	[SerializeField] float collisionBottomDistance = 35;
	
	[SerializeField] float slopeFriction = 0.6f;
	
	
	RaycastHit2D[] hitBottom;
	Vector2 normal;
	
	float slopeAngle;

	Vector3 bottomDistance;
	Vector3 rayPosBottomOrigin;
	Vector3 rayPosBottomEnd;
	Vector3 anyRayBottomBottom;
	float overallBottomDistance;
	
	float rayBottomSeparation;
	
	int countTrueBottomRays;
	
	void OnEnable()
	{
		character = gameObject.GetComponent<Characters>(); 
		
		// One slot per ray, sized once on enable: splitCollisions gaps between rays means
		// splitCollisions + 1 rays.
		hitBottom = new RaycastHit2D[splitCollisions + 1];
	}

	void Start ()
	{
		
	}

	void Update ()
	{
		// Bottom

		//fill the final variables and the ray vector positions
		bottomDistance = new Vector3(0, collisionBottomDistance, 0);
		rayPosBottomOrigin = transform.position;
		rayPosBottomOrigin.y += collisionBottomPositionOrigin.y;
		rayPosBottomOrigin.x += collisionBottomPositionOrigin.x;
		rayPosBottomEnd = transform.position;
		rayPosBottomEnd.y += collisionBottomPositionEnd.y;
		rayPosBottomEnd.x += collisionBottomPositionEnd.x;
		anyRayBottomBottom = rayPosBottomOrigin;
		overallBottomDistance = Mathf.Abs(rayPosBottomOrigin.x - rayPosBottomEnd.x);
		// With the default offsets the span is |-37 - 482| = 519, so two splits place rays 259.5
		// apart at x offsets -37, 222.5 and 482.
		rayBottomSeparation = overallBottomDistance / splitCollisions;
		// Starting one step left lets the loop add the separation before each cast, so the first
		// ray lands exactly on the origin.
		anyRayBottomBottom.x -= rayBottomSeparation;

		countTrueBottomRays = 0;

		//I create a for for the ray value
		if (character.isOnGround)
		{
			for (var g = 0; g < splitCollisions + 1; g++)
			{
				anyRayBottomBottom.x += rayBottomSeparation;

				hitBottom[g] = Physics2D.Raycast(anyRayBottomBottom, -Vector2.up, collisionBottomDistance, character.collisionGroundLayers);

				normal = hitBottom[g].normal;
				slopeAngle = Vector2.Angle(normal, Vector2.up);
				
				if (hitBottom[g])
				{
					countTrueBottomRays += 1;
				}
				
				if ( hitBottom[g].collider != null )
				{
					if (Mathf.Abs(hitBottom[g].normal.x) > 0.1f)
					{
						//Slopes
						character.body2D.velocity = new Vector2(character.body2D.velocity.x - hitBottom[g].normal.x * slopeFriction, character.body2D.velocity.y);

						//Fix the slope movement on proper velocity sign
						Vector3 pos = transform.position;
						// Moves the body by the slope's sideways normal times horizontal speed
						// over this frame. The sign comes from the adjusted horizontal direction.
						pos.y += -hitBottom[g].normal.x * Mathf.Abs(character.body2D.velocity.x) * Time.deltaTime * (character.body2D.velocity.x - hitBottom[g].normal.x > 0 ? 1 : -1);
						transform.position = pos;
					}	
				}

				Debug.DrawRay(anyRayBottomBottom, -bottomDistance, Color.cyan);
			}
		}
	}

	void FixedUpdate()
	{
		Slopes();
	}

	void Slopes()
	{
		if (character.isOnGround)
		{
		}
	}

	
	//communicate with the editor and made simple gizmos
	void OnDrawGizmos()
	{

	}
}
