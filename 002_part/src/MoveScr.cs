/*
 * Walks the object through targets in order and advances once it is within 2 units; after the last
 * target it wraps to 0 when loop is set, and otherwise stays at the last.
 */
using UnityEngine;

public class MoveScr : MonoBehaviour {

	public Transform[] targets;
	public Transform target;
	public int index;

	public float speed = 1;
	public Vector3 movevect;
	private Vector3 prevpos;
	public bool loop;

	
	// Use this for initialization
	void Start () {
	
		target = targets [0];
		prevpos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Vector3.Distance(transform.position, target.position) < 2)
		{
			if (index < targets.Length - 1)
			{
				index++;
			}
			else if (loop)
			{
				index = 0;
			}
			target = targets[index];
		}

		// speed is a distance per frame, not per second, because it is not scaled by deltaTime.
		transform.position = Vector3.MoveTowards (transform.position, target.position, speed);

		// Displacement this frame.
		movevect = transform.position - prevpos;

		prevpos = transform.position;
	}
}
