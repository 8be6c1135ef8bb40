using UnityEngine;

/// <summary>
/// While enabled, walks the enemy along its waypoints in turn, looping.
/// </summary>
public class PatrolBehavior1 : MonoBehaviour {

	public Transform[] waypoints;
	public float speed = 2.0f;
	private int current;

	void Update(){
		Vector3 target = waypoints [current].position;
		transform.position = Vector3.MoveTowards (transform.position, target, speed * Time.deltaTime);
		if (Vector3.Distance (transform.position, target) == 0) {
			current = (current + 1) % waypoints.Length;
		}
	}
}
