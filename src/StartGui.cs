/*
 * Shows the title screen. It starts the plane's animation, draws a full-screen document image and
 * the start and underscore overlays with their own alpha values, and loads the "Level" scene on a
 * click anywhere.
 */
using UnityEngine;

public class StartGui : MonoBehaviour {
	public Texture2D document;
	public Texture2D start;
	public Texture2D underscore;
	private Rect fullScreen;
	private Rect button;
	public GameObject plane;
	public float fAlpha1 = 1f;
	public float fAlpha2 = 1f;
	// Use this for initialization
	void Start () {
		
		plane.animation.playAutomatically = true;
		plane.animation.Play();
		
		fullScreen = new Rect(0,0,Screen.width,Screen.height);
		button = new Rect(315,460,210,80);
	}
	
	void OnGUI () {
		Color lastColor = GUI.color;
		
		GUI.color = new Color(lastColor.r, lastColor.g, lastColor.b, fAlpha1);
        GUI.DrawTexture(fullScreen,document,ScaleMode.StretchToFill);
		GUI.color = new Color(lastColor.r, lastColor.g, lastColor.b, fAlpha2);
        GUI.DrawTexture(fullScreen,start,ScaleMode.ScaleToFit);
		GUI.DrawTexture(fullScreen,underscore,ScaleMode.ScaleToFit);
		GUI.color = lastColor;
		// An empty button in the plain label style covers the whole screen, so a click anywhere
		// counts without a visible button being drawn.
		if(GUI.Button(fullScreen,string.Empty,"label")){
			Application.LoadLevel("Level");
		}
	}
}
