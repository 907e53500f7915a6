/*
 * Moves a player bomb in a set direction and removes it after ten seconds. On entering a trigger
 * tagged Tower, it calls getShot on the tower's TowerControl and destroys itself.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour
{
	
	public float moveSpeed = 15.0f;
	
	// Use this for initialization
	void Start ()
	{
		Destroy (gameObject, 10.0f);
	}
	
	/// <summary>
	/// Speed is always moveSpeed, whatever the length of direction.
	/// </summary>
	public void SetSpeed (Vector3 direction)
	{
		transform.LookAt (transform.position + direction);
		rigidbody.velocity = direction.normalized * moveSpeed;
	}

	void OnTriggerEnter (Collider other)
	{ 
		if (other.tag == "Tower") { 
			if (other.transform.GetComponentInChildren<TowerControl> ()) {
				other.transform.GetComponentInChildren<TowerControl>().getShot();
				Destroy (this.gameObject);
			}
		}
	}
}
