/*
 * Moves the player's plane each frame from the Horizontal and Vertical input axes. Sideways
 * movement is kept within a fixed x range, and forward movement within a z band measured from the
 * main camera. A constant forward drift scaled by GameManager.gameSpeed keeps the plane moving
 * with the scrolling view. Lives are tracked through a property that plays a hit sound, thickens
 * the smoke as lives drop, and at zero drops the plane and starts the loss sequence. Input is
 * ignored once GameManager.hasLost is set.
 */
using UnityEngine;

public class AirPlane : MonoBehaviour 
{
	public static AirPlane instance;
	private GameManager manager;
	
	public float movementSpeedSidewards;
	public float movementSpeedFrontways;
	public ParticleSystem[] SmokeEmitters;

	public float maxCoordinateX = 100.0f;
	public float minCoordinateX = -100.0f;
	public float maxCoordinateZ = 50.0f;
	public float minCoordinateZ = -10.0f;
	public float tiltFactor = -1.0f;
	
	private int _lifes = 10;
	
	public int lifes
	{
		get
		{
			return _lifes;
		}
		set
		{
			// Compares with the old value before storing it, so only a decrease plays the hit
			// sound; the Start assignment of 10 at full life plays nothing.
			if( value < lifes )
			{
				AudioBank.instance.PlayClip("BulletHit");
			}
			
			_lifes = value;
			
			if( lifes <= 0 ) // You died
			{
				// The added Rigidbody doubles as a once-only guard: later hits at zero or below
				// find it and skip LoseGame.
				if(!rigidbody)
				{ 
					// Manipulate plane
					gameObject.AddComponent<Rigidbody>();
					rigidbody.useGravity = true;
					
					// Show lose screen
					GameManager.LoseGame();
				}
			}
			else 
			{
				// Smoke grows linearly with lives lost: 9 lives gives 26 particles per second, 1
				// life gives 234.
				var smokeRates = 26 * (10 - lifes);
				foreach( var smokeEmitter in SmokeEmitters )
					smokeEmitter.emissionRate = smokeRates;
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		instance = this;
		lifes = 10;
		manager = GameObject.Find("ScriptManager").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Use keyboard keys to change airplane direction
		if( GameManager.hasLost )
			return;
		
		ChangeShipX(movementSpeedSidewards * Input.GetAxis("Horizontal") * Time.deltaTime);
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, tiltFactor * Input.GetAxis("Horizontal"));
		
		ChangeShipZ(movementSpeedFrontways * Input.GetAxis("Vertical") * Time.deltaTime);
	}
	
	/// <summary>
	/// The check uses the position before moving, so one step can pass a limit slightly, after
	/// which only moves back toward the range are allowed.
	/// </summary>
	public void ChangeShipX(float moveDistanceX)
	{
		// within screen bounds
		if((transform.position.x <= maxCoordinateX && moveDistanceX > 0) ||
		   (transform.position.x >= minCoordinateX && moveDistanceX < 0))
			transform.Translate(new Vector3(moveDistanceX,0,0));
	}
	
	public void ChangeShipZ(float moveDistanceZ)
	{

		// Frame-based forward drift with no deltaTime, the same step CamMovement applies; it
		// becomes zero while gameSpeed is zero.
		Vector3 worldMoveDist = Vector3.forward / 100 * manager.gameSpeed;
		
		
		// move in small boundary
		Vector3 offsetMove = Vector3.zero; 
		
		// The band follows the camera: with the camera at z 30, forward moves are allowed up to z
		// 80 and backward moves down to z 20.
		if((transform.position.z <= maxCoordinateZ + Camera.mainCamera.transform.position.z && moveDistanceZ > 0) ||
		   (transform.position.z >= minCoordinateZ + Camera.mainCamera.transform.position.z && moveDistanceZ < 0)){
			
			offsetMove = new Vector3(0, 0, moveDistanceZ);
		}
		
		transform.Translate(worldMoveDist.x + offsetMove.x,worldMoveDist.y + offsetMove.y,worldMoveDist.z + offsetMove.z);
	}
}
