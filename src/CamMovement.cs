/*
 * Scrolls the camera one step per frame scaled by GameManager.gameSpeed; a speed of zero stops it.
 */
using UnityEngine;

public class CamMovement : MonoBehaviour {

	private GameManager manager;
	
	// Use this for initialization
	void Start () {
		manager = GameObject.Find("ScriptManager").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.up / 100 * manager.gameSpeed);
	}
}
