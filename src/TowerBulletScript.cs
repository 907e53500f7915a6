/*
 * Moves a bullet toward the player. On start it is raised to height 3, aimed at the player, given
 * a gravity-free Rigidbody and set to be destroyed after the manager's lifetime. Touching the
 * player reports a hit and removes the bullet.
 */
using UnityEngine;

public class TowerBulletScript : MonoBehaviour {
	
	private GameObject player;
	private GameManager manager;
	private float moveSpeed;
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		manager = GameObject.Find("ScriptManager").GetComponent<GameManager>();
		transform.position = new Vector3(transform.position.x, 3, transform.position.z);
		moveSpeed = manager.towerBulletMoveSpeed;
		transform.LookAt(player.transform);
		this.gameObject.AddComponent<Rigidbody>().useGravity = false;
		
	Destroy(this.gameObject,manager.towerBulletLifeTime);
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			manager.playerHit();
			Destroy(gameObject);
		}
	}
	// Update is called once per frame
	void Update () {

		// The bullet makes two moves per frame: one along its own facing, scaled by its speed, and
		// a fixed step along world forward. Both are scaled by the global game speed.
		transform.Translate(Vector3.forward / 500 *moveSpeed* GameManager.instance.gameSpeed);
		transform.Translate(Vector3.forward / 100* GameManager.instance.gameSpeed,Space.World);
	}
}
