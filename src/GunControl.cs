/*
 * Maps the mouse to the plane's two weapons. Holding the left button fires bombs toward the
 * cursor, limited by a cooldown. The right button drags an aiming arrow, and releasing it drops a
 * cargo crate beyond the arrow. The drag state lives in isDraggingCargo, dragArrow and the spawned
 * arrow object, and FitArrow keeps the arrow's size, yaw and position matched to dragArrow. A
 * loss, pause or start screen cancels any drag and destroys the arrow.
 */
using UnityEngine;
using System.Collections;

public class GunControl : MonoBehaviour
{

	public GameObject bombObject, cargoObject, arrowObject;
	public float shootCooldown = 1.5f;

	private bool isDraggingCargo, shootOnCooldown;
	private Vector2 dragArrow;
	private GameObject dragArrowObject;

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		if (GameManager.hasLost || GameManager.isPaused || GameManager.instance.showStartScreen) {
			if (isDraggingCargo) {
				isDraggingCargo = false;
				Destroy (dragArrowObject);
			}
			return;
		}
		// No bomb fires during a cargo drag; the coroutine keeps shootOnCooldown set for
		// shootCooldown seconds.
		if (Input.GetMouseButton (0) && !isDraggingCargo && !shootOnCooldown) {
			Shoot ();
			StartCoroutine (ShootCooldown());
		}
		
		if (Input.GetMouseButtonDown (1)) {
			isDraggingCargo = true;
			dragArrow = Vector2.zero;
			dragArrowObject = Instantiate (arrowObject) as GameObject;
			FitArrow ();
		} else if (Input.GetMouseButtonUp (1) && isDraggingCargo) {
			var cargoInstance = Instantiate (cargoObject) as GameObject;
			cargoInstance.transform.position = transform.position;
			// The arrow sits at 0.4 times the offset from the plane, and the crate aims 0.4 times
			// the offset beyond it: a drag of (10, 0) puts the arrow 4 units and the target 8
			// units toward -x.
			cargoInstance.GetComponent<Cargo> ().MoveToward (dragArrowObject.transform.position - new Vector3 (dragArrow.x, 0, dragArrow.y) * 0.4f);
			AudioBank.instance.PlayClip ("Parachute");
			Destroy (dragArrowObject);
			isDraggingCargo = false;
		} else if (Input.GetMouseButton (1) && isDraggingCargo) {
			// Mouse motion is subtracted, so the arrow points away from the drag direction; the
			// offset stays within ±16 on x and ±12 on y.
			dragArrow = new Vector2 (Mathf.Clamp (dragArrow.x - Input.GetAxis ("Mouse X"), -16, 16), Mathf.Clamp (dragArrow.y - Input.GetAxis ("Mouse Y"), -12, 12));
			FitArrow ();
		}
	}

	void Shoot ()
	{
		var bulletInstance = Instantiate (bombObject) as GameObject;
		bulletInstance.transform.position = new Vector3 (transform.position.x, 1, transform.position.z);
		// The aim is the cursor's screen position minus the plane's, laid onto the x–z plane;
		// SetSpeed normalises it.
		bulletInstance.GetComponent<PlayerBullet> ().SetSpeed (new Vector3 (Input.mousePosition.x - Camera.mainCamera.WorldToScreenPoint (this.transform.position).x, 0, Input.mousePosition.y - Camera.mainCamera.WorldToScreenPoint (this.transform.position).y));
		AudioBank.instance.PlayClip ("Shot");
	}

	void FitArrow ()
	{
		// Scale 1 means a length of 16√2, about 22.6; the largest clamped offset (16, 12) has
		// length 20, giving a scale of about 0.88.
		dragArrowObject.transform.localScale = Vector3.one * dragArrow.magnitude / (Mathf.Sqrt (2) * 16);
		// Vector2.Angle has no sign, so the dot product with (-1, 1) tells which side of the (1,
		// 1) diagonal the drag is on and sets the yaw's sign.
		if (Vector2.Dot (new Vector2 (-1, 1).normalized, dragArrow.normalized) > 0.0f) {
			dragArrowObject.transform.eulerAngles = new Vector3 (0, -Vector2.Angle (new Vector2 (1, 1), dragArrow), 0);
		} else {
			dragArrowObject.transform.eulerAngles = new Vector3 (0, Vector2.Angle (new Vector2 (1, 1), dragArrow), 0);
		}
		dragArrowObject.transform.position = transform.position - new Vector3 (dragArrow.x, 0, dragArrow.y) * 0.4f;
	}

	IEnumerator ShootCooldown ()
	{
		shootOnCooldown = true;
		yield return new WaitForSeconds (shootCooldown);
		shootOnCooldown = false;
	}
}
