/*
 * Fills one map piece at start. It collects the children named SpawnPoint under its first child,
 * then a coin flip decides whether each point stays empty or gets filled. A filled point becomes a
 * rebel camp with probability equal to the rebels' share of rebel plus government score, otherwise
 * an enemy tower. Every point is deactivated either way.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour {
	
	public GameObject camp;
	public GameObject tower;
	public List<GameObject> spawnPoints;
	private GameManager manager;
	
	// Use this for initialization
	void Start () {
		
		manager = GameObject.Find("ScriptManager").GetComponent<GameManager>();
		

		GameObject parentGameObject = transform.GetChild (0).gameObject;
		int childcount = parentGameObject.transform.GetChildCount ();
		for (int i = 0; i < childcount; i++) {
			if(parentGameObject.transform.GetChild(i).name == "SpawnPoint")
			{
				spawnPoints.Add(parentGameObject.transform.GetChild(i).gameObject);
			}
		}
		
		// Example: 30 rebel against 20 government gives 0.6.
		float probability = manager.rebelScore / (manager.rebelScore + manager.enemyScore);
		
		foreach(GameObject spawnPoint in spawnPoints) {
			
			// The integer overload excludes the upper bound, so the result is 0 or 1 and about
			// half the points are filled.
			int randomNum = Random.Range(0,2);
			
			if(randomNum == 0) {
				
				// The roll is 1 to 99; at a probability of 0.6, rolls up to 60 place a camp.
				if (Random.Range(1,100) <= probability * 100) {
					//Place camp
					placePointsOfInterest(true, spawnPoint);
				} else {
					//Place Tower
					placePointsOfInterest(false, spawnPoint);
				}
			} else {
				spawnPoint.SetActive(false);
			}
		}
	}
	
	//Helper function to place two types of objects on the map
	private void placePointsOfInterest(bool place_camp, GameObject spawnPoint) {
		Vector3 pos;
		pos = spawnPoint.transform.position;
		if (place_camp) {
			// Camps are raised 0.3 above the spawn point and towers 0.5.
			Instantiate (camp, new Vector3 (pos.x, pos.y+0.3f, pos.z), Quaternion.identity);
		} else {
			Instantiate (tower, new Vector3 (pos.x, pos.y+0.5f, pos.z), Quaternion.identity);
		}
		
		//and hide object for the rest of the game
		spawnPoint.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
