/*
 * Drives a saw's Rigidbody2D toward endPosition by setting its velocity, while spinning it every
 * frame. Activate starts the Move coroutine, which sets active and stops near the end. With
 * returning set, the endpoints swap, and Update restarts a selfActive saw, so it shuttles back and
 * forth.
 */
using UnityEngine;
using System.Collections;

namespace Game
{
[RequireComponent(typeof(Rigidbody2D))]
public class CircularSaw : MonoBehaviour {

	public float speed = 1;
	public float rotationSpeed = 10;
	public Vector3 endPosition;
	public bool clockwise = true;
	public bool selfActive = false;
	public bool moving = true;
	public bool returning = false;

	private Vector3 startPosition;
	private Vector3 direction;
	private float curDistance;
	private float rotationDirection;

	private bool active;
	private Rigidbody2D body;

	void Start(){
		body = GetComponent<Rigidbody2D> ();
		startPosition = transform.localPosition;
		curDistance = Vector3.Distance (transform.localPosition, endPosition);		
		if (clockwise) {
			rotationDirection = -1;
		} else {
			rotationDirection = 1;
		}
		if (selfActive)
			Activate ();
	}

	public void Activate(){
		if (selfActive && active)
			Deactivate ();
		else{
			if (moving) {
				// direction is not normalized, so the speed scales with path length: a 4-unit path
				// at speed 1 moves at 4 units per second.
				direction = (endPosition - startPosition);			
				StartCoroutine ("Move");
			}
		}
	}

	public void Deactivate(){		
		// Stopping by name works because Move was started by name.
		StopCoroutine("Move");
		body.velocity = new Vector2 (0, 0);
		active = false;
	}

	private IEnumerator Move(){
		while (curDistance > 0.5f) {			
			active = true;
			body.velocity = direction * speed;
			curDistance = Vector3.Distance(transform.localPosition, endPosition);
			yield return new WaitForSeconds(0.02f);
		}
		body.velocity = new Vector2 (0, 0);
		active = false;

		if (returning) {
			Vector3 Temp = endPosition;
			endPosition = startPosition;
			startPosition = Temp;
			curDistance = Vector3.Distance(transform.localPosition, endPosition);
		}
	}

	void Update(){
		if (selfActive && !active)
			Activate ();
		body.rotation += rotationSpeed * rotationDirection * Time.deltaTime;
	}
}
}
