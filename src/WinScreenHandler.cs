/*
 * Builds the end-of-game high score board. The stored scores are copied into a list, the current
 * playthrough score is inserted by rank, and a five-row board is drawn with a name text field on
 * the player's row. A coroutine blinks the underscore overlay, and the button at the lower right
 * writes the list back and reloads the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WinScreenHandler : MonoBehaviour {
	public Texture2D backgroundImg;
	public Texture2D buttonImg;
	public Texture2D underscoreImg;
	public GUIStyle myGUIStyle;
	public GUIStyle pointGUIStyle;
	public GUIStyle headGUIStyle;
	private Rect fullScreen;
	private Rect flag;
	
	private PlayerScore currentScore;
	private List<PlayerScore>highScore;
	private int currentRank = 5;
	
	private string currentName {
		get { return currentScore.playerName; }
		// Each set stores the name in the current entry and rebuilds the shared
		// PlayerScore.highScoreList from the list, so typing in the field updates it on every GUI
		// pass.
		set {
			currentScore.playerName = value;
			
			PlayerScore[] hS;
			PlayerScore.ConvertHighScoreList(highScore,out hS);
			PlayerScore.highScoreList = hS;
		}
	}
	
	private bool isGone;
	
	void Start () {
	
		fullScreen = new Rect(0,0,Screen.width,Screen.height);
		flag = new Rect(0.20f * Screen.width, 0.425f * Screen.height, 0.48f * Screen.width, 0.375f * Screen.height);
		
		//first convert the highScores array into List
		PlayerScore.ConvertHighScoreList(PlayerScore.highScoreList,out highScore);
		
		//Derive the player's new high score rank
		currentRank = 5;
		currentScore = new PlayerScore("Your Name",PlayerScore.currentPlaythroughScore);
		
		highScore.Add(currentScore);
		
		// The new entry starts at index 5 and moves up while its score is at least the one above
		// it. With 50, 40, 30, 20, 10 and a new score of 35, it passes 10, 20 and 30 and stops at
		// rank 2, which is third place. On a tie the new score goes above. A rank of 5 means it
		// stayed off the board.
		while(currentRank > 0 && currentScore.playerScore >= highScore[currentRank-1].playerScore) {
			highScore[currentRank] = highScore[currentRank-1];
			--currentRank;
			highScore[currentRank] = currentScore;
		}
		
		StartCoroutine(BlinkStuff());
	}
	
	void OnGUI(){
		GUI.DrawTexture(fullScreen,backgroundImg,ScaleMode.StretchToFill);
		GUI.DrawTexture(fullScreen,buttonImg,ScaleMode.StretchToFill);
		
		if(!isGone)
			GUI.DrawTexture(fullScreen,underscoreImg,ScaleMode.StretchToFill);
		
		if(GUI.Button( new Rect(0.7f*Screen.width,0.8f*Screen.height,0.24f*Screen.width,0.16f*Screen.height),string.Empty, headGUIStyle)) 
		{
			//validate and reload the local high score
			currentName = currentName;
			
			Application.LoadLevel("Level");
		}
		
		//display the player score if he didn't get in the highscore
		if(currentRank == 5)
		{
			GUI.Label(new Rect(0.22f*Screen.width, 0.18f*Screen.height , 0.35f*Screen.width , 40), "Your Score: "+ PlayerScore.currentPlaythroughScore.ToString(), myGUIStyle);
		}
		
		//the HighScore board and rank region
		GUI.BeginGroup(flag);
		
		//the line of HighScore board spaces checking for rank or for Self name entry
		for(int count = 0; count < 5; ++count)
		{
			GUI.BeginGroup (new Rect(0,count*40,flag.width,40));
			
			if(currentRank == count)
			{
				GUI.BeginGroup(new Rect(0,0,0.6f*flag.width,40));
				
				GUI.Label(new Rect(0,0,0.05f*flag.width,40), (count+1).ToString(), myGUIStyle);
				currentName = GUI.TextField(new Rect(0.075f*flag.width,0,0.65f*flag.width,35), currentName,10,myGUIStyle);
				
				GUI.EndGroup();
			}
			else
			{
				GUI.Label(new Rect(0,0,0.65f*flag.width,40),(count+1).ToString() + " " + highScore[count].playerName,myGUIStyle);
			}
			
			GUI.Label(new Rect(0.65f*flag.width,0,0.35f*flag.width,40),highScore[count].playerScore.ToString(),pointGUIStyle);
			
			
			GUI.EndGroup ();
		}
		
		GUI.EndGroup();
	}
	
	private IEnumerator BlinkStuff()
	{
		while(true) 
		{
			yield return new WaitForSeconds(0.5f);
			isGone = !isGone;
		}
	}
}
