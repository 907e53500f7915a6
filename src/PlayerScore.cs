/*
 * Holds one name–score pair and, through static members, the five-entry high score table. The
 * table is stored in PlayerPrefs under hsName and hsScore followed by a rank from 0 to 4. Reading
 * highScoreList reloads all five entries on every read, and assigning it saves the first five
 * entries of the given array.
 */
using UnityEngine;

public class PlayerScore {
	public static int currentPlaythroughScore = 0;
	
	public string playerName;
	public int playerScore;
	
	private static PlayerScore[] _highScoreList = new PlayerScore[5];
	
	public PlayerScore(int highScoreRank) {
		// An unsaved rank reads as "Poor Pilot" with 10 points, and a saved "Your Name"
		// placeholder is shown as "Anonymous".
		playerName = PlayerPrefs.GetString("hsName" + highScoreRank, "Poor Pilot");
		playerScore = PlayerPrefs.GetInt("hsScore" + highScoreRank, 10);
		if(playerName == "Your Name") {
			playerName = "Anonymous";
		}
		
	}
	
	public PlayerScore(string newName, int newScore) {
		playerName = newName;
		playerScore = newScore;
	}
	
	public void SaveScore(int rank) {
		PlayerPrefs.SetString("hsName" + rank.ToString(), playerName);
		PlayerPrefs.SetInt("hsScore" + rank.ToString(), playerScore);
	}
	
	//Array for dependency injection
	public static PlayerScore[] highScoreList {
		get {
			for(int i = 0; i < 5; i++) {
				_highScoreList[i] = new PlayerScore(i);
			}
			return _highScoreList;
		}
		// The array needs at least five non-null entries; anything past index 4, such as the lose
		// screen's sixth entry, is not saved.
		set {
			_highScoreList = value;
			for(int i = 0; i < 5; i++) {
				_highScoreList[i].SaveScore(i);
			}
		}
	}
	
	//List for easy of use
	public static void ConvertHighScoreList(PlayerScore[] input, out System.Collections.Generic.List<PlayerScore> output) {
		var outputNew = new System.Collections.Generic.List<PlayerScore>();
		foreach(var item in input) {
			outputNew.Add(item);
		}
		output = outputNew;
	}
	
	//Array for data transfer
	public static void ConvertHighScoreList(System.Collections.Generic.List<PlayerScore> input, out PlayerScore[] output) {
		var outputNew = new PlayerScore[input.Count];
		for(int i = 0; i < input.Count; i++) {
			outputNew[i] = input[i];
		}
		output = outputNew;
	}
}
