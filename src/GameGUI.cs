/*
 * Draws the in-game HUD on every GUI pass. It shows the running score, a frame texture, the rebel
 * bar growing from the left edge and the government bar growing from the right, and then an
 * overlay on top. Each bar's length is its side's share of GameManager.maxScore.
 */
using UnityEngine;

public class GameGui : MonoBehaviour {
	
	private GameManager manager;
	
	// Bar variables
	public Texture2D governmentBar;
	public Texture2D rebelBar;
	public Texture2D neutralBar;
	public Texture2D interfaceBar;
	public Texture2D interfaceOverlay;
	private Rect box;
	
	public GUIStyle myGUIStyle;
	
	/// <summary>
	/// Screen size is read once, when the component is created.
	/// </summary>
	private int width = Screen.width;
	private int height = Screen.height;
	
	// Use this for initialization
	void Start () {
		manager = GameObject.Find("ScriptManager").GetComponent<GameManager>();
		box = new Rect(50, height-50, width-100, 30);
	}
	
	void OnGUI() {
		
		GUI.Label(new Rect (30, 30, 0.5f*Screen.width ,40), "Score " + PlayerScore.currentPlaythroughScore, myGUIStyle);
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), interfaceBar, ScaleMode.ScaleToFit);
		// With rebelScore 20 of maxScore 100, the rebel bar covers the left fifth of the screen.
		GUI.DrawTexture(new Rect(0,0,Screen.width*manager.rebelScore/manager.maxScore,Screen.height), rebelBar, ScaleMode.ScaleAndCrop);		
		// The x origin is the screen width minus the bar length, so the government bar always ends
		// at the right edge.
		GUI.DrawTexture(new Rect(Screen.width-Screen.width*manager.enemyScore/manager.maxScore,0,Screen.width*manager.enemyScore/manager.maxScore,Screen.height), governmentBar, ScaleMode.ScaleAndCrop);		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), interfaceOverlay, ScaleMode.StretchToFill);
		
	} 
	
}
