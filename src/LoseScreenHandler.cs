/*
 * Runs the loss screen. It loads the saved top five and appends this run's score as a sixth entry,
 * which moves up while it is at least the entry above. The table is drawn on a gravestone, with a
 * name text field in the player's row when they placed. Every name assignment writes the list back
 * through PlayerScore.highScoreList, which saves the first five entries. The head button reloads
 * the Level scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoseScreenHandler : MonoBehaviour {
	
	public Texture2D backgroundImg;
	public Texture2D buttonImg;
	public GUIStyle myGUIStyle;
	public GUIStyle pointGUIStyle;
	public GUIStyle headGUIStyle;
	
	private Rect fullScreen;
	private Rect graveStone;
	
	//Score
	private PlayerScore currentScore;
	/// <summary>
	/// 5 means the run did not place; 0 to 4 is its row in the table.
	/// </summary>
	private int currentRank =5;
	/// <summary>
	/// The setter saves the whole table, and OnGUI assigns the TextField result on every pass, so
	/// the table is saved continually while the name is shown.
	/// </summary>
	private string currentName {
		get { return currentScore.playerName; }
		set {
			currentScore.playerName = value;
			PlayerScore[] tmp;
			PlayerScore.ConvertHighScoreList(highScore, out tmp);
			PlayerScore.highScoreList = tmp;
		}
	}
	private List<PlayerScore> highScore;
	
	// Use this for initialization
	void Start () {
		//lose screen Settings
		fullScreen = new Rect(0,0,Screen.width,Screen.height);
		graveStone = new Rect(0.475f*Screen.width,0.37f*Screen.height,0.395f*Screen.width,0.37f*Screen.height);
		
		//create high score list
		PlayerScore.ConvertHighScoreList(PlayerScore.highScoreList, out highScore);
		
		currentRank = 5;
		currentScore = new PlayerScore("Your Name",PlayerScore.currentPlaythroughScore);
		highScore.Add(currentScore);
		// Example: saved 50, 40, 30, 20, 10 and a new score of 35 ends at rank 2. With >=, a tie
		// ranks above the older entry.
		while(currentRank > 0 && currentScore.playerScore >= highScore[currentRank -1].playerScore) {
			highScore[currentRank] = highScore[currentRank-1];
			currentRank--;
			highScore[currentRank] = currentScore;
		}
	}
	
	void OnGUI() {
		GUI.DrawTexture(fullScreen, backgroundImg, ScaleMode.StretchToFill);
		GUI.DrawTexture(fullScreen, buttonImg, ScaleMode.StretchToFill);
		
		if(GUI.Button(new Rect(0.09f*Screen.width,0.63f*Screen.height,0.24f*Screen.width,0.3f*Screen.height), string.Empty, headGUIStyle)) {
			// The self-assignment runs the setter and saves once more before the scene changes.
			currentName = currentName;
			Application.LoadLevel("Level");
		}
		
		//Your score
		if (currentRank == 5) {
			GUI.Label (new Rect (50, 0.46f * Screen.height, 0.35f * Screen.width, 40), "Your Score: " + PlayerScore.currentPlaythroughScore.ToString (), myGUIStyle);
		}
		
		
		//Score
		//draw start and point text
		GUI.Label(new Rect(0.6f*Screen.width,0.13f*Screen.height,0.2f*Screen.width,45), "Here\nRests", headGUIStyle);
		
		
		GUI.BeginGroup(graveStone);
		for(int i = 0; i < 5; i++) {
			// Rows are 40 pixels apart, and each one starts slightly further left than the row
			// above.
			GUI.BeginGroup(new Rect((0.025f-0.005f*i)*Screen.width,i*40,graveStone.width,35));
			
			//Name
			if(currentRank == i) {
				GUI.BeginGroup(new Rect(0,0,0.6f*graveStone.width,35));
				GUI.Label(new Rect(0,0,0.05f*graveStone.width,35),(i+1).ToString(), myGUIStyle);
				// Names are limited to 10 characters.
				currentName = GUI.TextField(new Rect(0.075f*graveStone.width,0,0.6f*graveStone.width,35), currentName, 10, myGUIStyle);
				GUI.EndGroup();
			} else {
				GUI.Label(new Rect(0,0,0.6f*graveStone.width,35),(i+1).ToString()+" "+highScore[i].playerName, myGUIStyle);
			}
			//Score
			GUI.Label(new Rect(0.6f*graveStone.width,0,0.3f*graveStone.width,35),highScore[i].playerScore.ToString(), pointGUIStyle);
			
			GUI.EndGroup();
		}
		GUI.EndGroup();
	}
}
