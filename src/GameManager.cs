/*
 * Holds the game state: the rebel, government and neutral shares of a 100-point tug-of-war, the
 * speed and tower settings read by other scripts, and the static hasLost and isPaused flags.
 * Scores change only through raiseRebels and raiseGovernment. Update checks for a win or loss
 * every frame and toggles pause. A loss runs a coroutine that sets hasLost at once, plays a crash
 * sound and loads the Lose scene, while a win loads Win directly. After a level load, movement and
 * tower range are frozen until the start screen is clicked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set in Start; the static LoseGame starts its coroutine on this instance, so a started
	/// GameManager must exist.
	/// </summary>
	public static GameManager instance = null;
	
	public static bool hasLost = false;
	public GameObject pauseObj;
	public static bool isPaused = false;
	
	public bool showStartScreen = false;
	public Texture2D document, start, underscore;
	private Rect fullScreen, button;
	
	public float rebelScore { get; private set; }
	public float enemyScore { get; private set; }
	public float neutralScore { get; private set; }
	public int maxScore  { get; private set; }
	
	//global gameplay settings
	public float towerBulletLifeTime = 5.0f;
	public float towerBulletMoveSpeed = 15.0f;
	public float towerCooldownTime = 1.0f;
	public float towerShootingDistance = 10;
	public float gameSpeed = 5;
	
	// Chocolate mix thingy
	public float fAlpha1 = 0.7f;
	public float fAlpha2 = 0.8f;
	
	/// <summary>
	/// hasLost and the playthrough score are static and outlive scene loads, so each start resets
	/// them.
	/// </summary>
	void Start () {
		instance = this;
		GameManager.hasLost = false;
		PlayerScore.currentPlaythroughScore = 0;
		
		// Init values
		rebelScore = 20;
		enemyScore = 20;
		maxScore = 100;
		
		// 100 - (20 + 20) leaves 60 points neutral.
		neutralScore =  maxScore - (rebelScore + enemyScore);
	}
	
	//Public functions to raise a score value
	public void raiseRebels(float amount) {
		if (GameManager.hasLost) {
			return;
		}
		
		rebelScore += amount;
		PlayerScore.currentPlaythroughScore += Mathf.RoundToInt(2*amount);
		AudioBank.instance.PlayClip("CrowdCheer");
		
		//no one has been armed so far.
		if (neutralScore == 0) {
			enemyScore -= amount;
			return;
		}
		
		//Get new value for value pool und take the rest away from the others
		if ((neutralScore - amount) >= 0) {
			neutralScore = maxScore-(rebelScore+enemyScore);	//incase one of the values has fucked up
		} else {
			amount -= neutralScore;									//remaining amount of the score
			neutralScore = 0;
			enemyScore -= amount;
		}
	}
	
	/// <summary>
	/// Mirrors raiseRebels with the sides swapped, but adds nothing to the player's score.
	/// </summary>
	public void raiseGovernment(float amount) {
		if (GameManager.hasLost) {
			return;
		}
		
		enemyScore += amount;
		AudioBank.instance.PlayClip("Stupid");
		
		//no one has been armed so far.
		if (neutralScore == 0) {
			rebelScore -= amount;
			return;
		}
		
		//Get new value for value pool und take the rest away from the others
		if ((neutralScore - amount) >= 0) {
			neutralScore = maxScore-(rebelScore+enemyScore);	//incase one of the values has fucked up
		} else {
			amount -= neutralScore;									//remaining amount of the score
			neutralScore = 0;
			rebelScore -= amount;
		}
	}
	
	public void checkWin() {
		
		// A draw is only logged; nothing else changes.
		if(neutralScore >= maxScore) {
			Debug.LogError("GAME OVER - DRAW");
		}
		
		if(rebelScore >= maxScore) {
			WinGame();
		}
		
		if(enemyScore >= maxScore) {
			LoseGame();
		}
	}
	
	// Update is called once per frame
	void Update () {
		checkWin();
		// P toggles pause on every platform; Escape does so except in the Windows and OSX web
		// players.
		if (Input.GetKeyDown(KeyCode.P) || (Application.platform != RuntimePlatform.WindowsWebPlayer && Application.platform != RuntimePlatform.OSXWebPlayer && Input.GetKeyDown(KeyCode.Escape))) {
			PauseGame(!isPaused);
		}
	}
	
	/// <summary>
	/// Pausing zeroes game speed, tower range and time scale and hides the start screen; resuming
	/// sets the fixed values 5, 10 and 1.
	/// </summary>
	private void PauseGame(bool pauseNow) {
		isPaused = pauseNow;
		pauseObj.SetActive(isPaused);

		if (isPaused) {
			gameSpeed = 0.0f;
			towerShootingDistance = 0;
			Time.timeScale = 0;
			showStartScreen = false;
		} else {
			gameSpeed = 5;
			towerShootingDistance = 10.0f;
			Time.timeScale = 1;
		}
	}
	
	public void playerHit() {
		AirPlane.instance.lifes--;
	}
	
	public static void LoseGame() {
		if (!hasLost)
			instance.StartCoroutine(CrashNLose());
	}
	/// <summary>
	/// hasLost is set before the first wait, so every hasLost check stops play during the
	/// three-second crash delay.
	/// </summary>
	public static IEnumerator CrashNLose() {
		hasLost = true;
		yield return new WaitForSeconds(1);
		AudioBank.instance.PlayClip("Crash");
		yield return new WaitForSeconds(2);

		Application.LoadLevel("Lose");
	}
	
	public static void WinGame() {
		if (hasLost) {
			return;
		}
		
		Application.LoadLevel("Win");
	}
	
	/// <summary>
	/// Unity calls this after a scene loads; movement and tower fire stay frozen until the start
	/// screen is dismissed.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		gameSpeed = 0.0f;
		towerShootingDistance = 0;
		fullScreen = new Rect(0, 0, Screen.width, Screen.height);
		button = new Rect(335, 510, 120, 75);
		showStartScreen = true;
	}
	
	void OnGUI() {
		if(showStartScreen) {
			Color saveColor = GUI.color;
			GUI.color = new Color(saveColor.r, saveColor.g, saveColor.b, fAlpha1);
			GUI.DrawTexture(fullScreen, document, ScaleMode.ScaleToFit);
			GUI.color = new Color(saveColor.r, saveColor.g, saveColor.b, fAlpha2);
			GUI.DrawTexture(fullScreen, start, ScaleMode.ScaleToFit);
			GUI.DrawTexture(fullScreen, underscore, ScaleMode.ScaleToFit);
			GUI.color = saveColor;
			// An invisible full-screen button in label style, so a click anywhere dismisses the
			// screen and restores speed and range.
			if(GUI.Button(fullScreen, string.Empty, "label"))
			{
				showStartScreen = false;
				gameSpeed = 5;
				towerShootingDistance = 10.0f;
			}
		}
	}
}
