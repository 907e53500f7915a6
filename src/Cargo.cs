/*
 * Carries a supply crate to its target at a steady speed. Where it comes down within reach, on
 * the x-z plane, of a camp's drop-off point that has not been armed, it arms that point and
 * raises the rebels; anywhere else the supplies fall to the government. Then the crate is removed.
 */
using UnityEngine;

public class Cargo : MonoBehaviour {

	public float moveSpeed = 15.0f;
	public float amount = 10.0f;
	public float reach = 2.0f;

	private Vector3 target;
	private bool isFalling;

	public void MoveToward(Vector3 newTarget) {
		target = newTarget;
		isFalling = true;
	}

	// Update is called once per frame
	void Update () {
		if(!isFalling)
			return;

		Vector3 toTarget = target - transform.position;
		if(toTarget.magnitude > moveSpeed * Time.deltaTime) {
			transform.Translate(toTarget.normalized * moveSpeed * Time.deltaTime, Space.World);
			return;
		}

		transform.position = target;
		isFalling = false;
		Land();
		Destroy(gameObject);
	}

	void Land() {
		foreach(DroppOffPoint point in FindObjectsOfType(typeof(DroppOffPoint))) {
			// The target lies at the plane's height and the camps on the ground, so only x and z count.
			Vector3 offset = point.transform.position - target;
			if(!point.hasBeenArmed && new Vector2(offset.x, offset.z).magnitude <= reach) {
				point.hasBeenArmed = true;
				GameManager.instance.raiseRebels(amount);
				return;
			}
		}

		GameManager.instance.raiseGovernment(amount);
	}
}
