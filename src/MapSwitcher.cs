/*
 * Chains map pieces along z so the level never ends. When the camera comes within 8 units of the
 * current piece's centre, the next entry of levelMaps is instantiated just past it. When the
 * camera reaches the piece's far edge, that next piece becomes current. The index wraps to 0 after
 * the last entry. Only one piece is queued at a time, and the piece two back is destroyed unless
 * it is the original levelMaps[0].
 */
using UnityEngine;

public class MapSwitcher : MonoBehaviour {

	public GameObject[] levelMaps;
	private GameObject currentMap;
	private int currentMapIndex;
	private GameObject nextMap;
	private GameObject lastMap;
	
	public GameObject player;
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		currentMapIndex = 0;
		// The array entry itself serves as the starting map; no instance is made for it.
		currentMap = levelMaps[currentMapIndex];
	}
	
	// Update is called once per frame
	void Update () {
		
		//Add the next level if close enough to the end
		if (approximate(Camera.main.transform.position.z, currentMap.transform.position.z, 8) && !nextMap) {
			//put the next map in position
			if (currentMapIndex == levelMaps.Length-1) {
				// localScale.z is treated as a piece's length: a current piece at z 0 with scale
				// 100 and a next piece of scale 100 places the next centre at z 100.
				nextMap = Instantiate(levelMaps[0], new Vector3(transform.position.x, transform.position.y, 
				                                                currentMap.transform.position.z + (currentMap.transform.localScale.z/2 + levelMaps[0].transform.localScale.z/2)),
				                      Quaternion.identity) as GameObject;
			} else {
				nextMap = Instantiate(levelMaps[currentMapIndex+1], new Vector3(transform.position.x, transform.position.y, 
				                                                                currentMap.transform.position.z + (currentMap.transform.localScale.z/2 + levelMaps[currentMapIndex+1].transform.localScale.z/2)),
				                      Quaternion.identity) as GameObject;
			}
		}

		
		// switch to the next level if the camera is at the end of the current level
		if (approximate(Camera.main.transform.position.z, currentMap.transform.position.z+levelMaps[currentMapIndex].transform.localScale.z/2, 8) && nextMap) {
			
			//next map is current map
			if (currentMapIndex == levelMaps.Length-1) {
				currentMapIndex = 0;
			} else {
				currentMapIndex++;
			}
			
			//remove object if not default
			if (lastMap && lastMap.name != levelMaps[0].name) {
				Destroy(lastMap);
			}
			
			//put current map in lastMap variable, set next map as current one and delete reference to next one
			lastMap = currentMap;
			currentMap = nextMap;
			nextMap = null;
		}
		
	}
	
	private bool approximate(float val1, float val2) {
		return approximate (val1, val2, 1);
	}
	
	/// <summary>
	/// The interval is open: with tolerance 8 and val2 at 100, values strictly between 92 and 108
	/// match.
	/// </summary>
	private bool approximate(float val1, float val2, float aproxValue) {
		if (val1 > val2-aproxValue && val1 < val2+aproxValue) {
			return true;
		}
		return false;
	}
}
