/*
 * Marks a drop-off point with a single hasBeenArmed flag.
 */
using UnityEngine;

public class DroppOffPoint : MonoBehaviour {
	
	public bool hasBeenArmed;

}
