/*
 * Each frame overwrites the vertical velocity with speed and keeps the horizontal velocity, giving
 * constant vertical motion.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
	protected Rigidbody2D body2D;


	public float speed = 40;

	void Awake()
	{
		body2D = GetComponent<Rigidbody2D>();
	}
	
	void Update()
	{
		body2D.velocity = new Vector2 (body2D.velocity.x, speed);
	}
}
