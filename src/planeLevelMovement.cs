using UnityEngine;

public class planeLevelMovement : MonoBehaviour {
	
	public float moveSpeed = 5;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.forward/100 * moveSpeed);
	}
}
