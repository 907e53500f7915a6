/*
 * Each frame the tower yaws toward the player, pitches its gun to match, and fires a bullet when
 * the player is within range and the cooldown has elapsed. Start must run first, since it sets up
 * the hidden aiming cube that Update reads. getShot counts hits down and, at zero, triggers the
 * explosion, sound, score and removal.
 */
using UnityEngine;

public class TowerControl : MonoBehaviour {
	GameManager manager;

	public GameObject bulletPrefab;
	GameObject player;
	GameObject gun;
	public ParticleSystem explosion;
	float distance;
	float cooldownTime;
	float lastShot;
	public int hp = 3;

	GameObject aimingCube;

	// Use this for initialization
	void Start () {
		manager = GameObject.Find ("ScriptManager").GetComponent<GameManager> ();
		player = GameObject.FindGameObjectWithTag ("Player");
		gun = transform.Find ("Tower_Top").FindChild ("Gun").gameObject;
		tag = "Tower";
		cooldownTime = manager.towerCooldownTime;
		// Starting the timer at spawn makes the first shot wait a full cooldown.
		lastShot = Time.time;

		// An invisible cube without a collider, placed 0.25 below the tower, only computes the
		// look-at angles.
		aimingCube = GameObject.CreatePrimitive (PrimitiveType.Cube);
		DestroyImmediate(aimingCube.renderer);
		DestroyImmediate(aimingCube.collider);
		aimingCube.name = "towerTargeting";
		aimingCube.transform.position = new Vector3 (transform.position.x, transform.position.y - 0.25f, transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
		aimingCube.transform.LookAt (player.transform);

		// Keeping only the yaw turns the base flat, without tilting it.
		transform.rotation = Quaternion.Euler (0f, aimingCube.transform.rotation.eulerAngles.y, 0f);

		// The aiming cube's pitch is added to the gun's 90-degree resting tilt.
		gun.transform.localRotation = Quaternion.Euler (90f + aimingCube.transform.rotation.eulerAngles.x, 180f, 0f);
		
		distance = (transform.position - player.transform.position).magnitude;

		if (distance <= manager.towerShootingDistance && (Time.time - lastShot) >= cooldownTime) {
			shootAtPlayer();

		}
	}

	void shootAtPlayer(){
		Instantiate (bulletPrefab, transform.position, Quaternion.identity);
		lastShot = Time.time;

	}

	public void getShot(){
		hp--;
		// With hp at 3, the third hit reaches zero, so this branch runs only once.
		if (hp == 0) {
			explosion.Play ();
			AudioBank.instance.PlayClip ("Explosion");
			PlayerScore.currentPlaythroughScore += 10;
			Destroy (aimingCube);
			Destroy (gameObject);
		
		}

	}
}
