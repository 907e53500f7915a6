/*
 * xUnit facts drive the game's scenes frame by frame: Load or Play resets Engine, points
 * PlayerPrefs at a new temp file, fixes Random.seed and loads a scene, then a test sets Input
 * fields and steps Engine.Frame through Frames or Click. Results are read back from Engine.log
 * entries such as "sound X" and "scene X", from GUI.drawn prefixes, and from GameManager, AirPlane
 * and PlayerScore fields. Engine, Input, GameManager and PlayerScore are static and shared, so the
 * assembly attribute turns off parallel runs to keep one test's frames from interleaving with
 * another's.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scenes that example/ builds, through the stand-in's frames and input.
public class GameTests
{
	/// <summary>
	/// Each property looks its object up again on every read, so after a scene load it gives that
	/// scene's instance, not one kept from an earlier test.
	/// </summary>
	static GameManager Manager => GameManager.instance;
	static Transform Plane => GameObject.Find("Plane").transform;
	static Transform Cam => Camera.main.transform;

	// A freshly loaded scene with its own PlayerPrefs file and a fixed seed.
	static void Load(string level, int seed = 1)
	{
		Engine.Reset();
		// A new temp file per load keeps high scores saved by one test out of the next; the
		// score-screen tests start from this empty file.
		PlayerPrefs.path = Path.GetTempFileName();
		Random.seed = seed;
		// isPaused is static, so a test that ended paused would otherwise carry the pause into the
		// next scene.
		GameManager.isPaused = false;
		Scenes.Register();
		Application.LoadLevel(level);
		// One frame runs right after the load, so the scene's objects are already set up when the
		// test inspects them.
		Frames(1);
	}

	// The Level past its start screen.
	static void Play(int seed = 1)
	{
		Load("Level", seed);
		Click();
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Engine.Frame();
	}

	// x and y in pixels from the bottom left.
	static void Click(float x = 400, float y = 300, int button = 0)
	{
		// The button is down for exactly one frame and up on the next, so a press is seen once and
		// its release is handled before the test goes on.
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouse[button] = true;
		Frames(1);
		Input.mouse[button] = false;
		Frames(1);
	}

	/// <summary>
	/// Searches the whole of Engine.log, so it tells whether the clip played at any point since the
	/// reset, not just in the last frame.
	/// </summary>
	static bool Played(string clip) => Engine.log.Contains("sound " + clip);
	/// <summary>
	/// Matches by prefix: "texture start" accepts any rectangle, while "texture rebelBar (0, 0,
	/// 320, 600)" also pins the rectangle.
	/// </summary>
	static bool Drawn(string line) => GUI.drawn.Any(d => d.StartsWith(line));

	// The Win or Lose screen after a run that scored score, over a saved table of A to E, if given.
	static void ScoreScreen(string level, int score, params int[] table)
	{
		Load(level);
		if (table.Length > 0)
			PlayerScore.highScoreList = table.Select((s, i) => new PlayerScore("ABCDE"[i].ToString(), s)).ToArray();
		PlayerScore.currentPlaythroughScore = score;
		// This frame draws the screen with the table and the score already in place.
		Frames(1);
	}

	[Fact]
	public void TitleScreenPlaysAndAClickLoadsTheLevel()
	{
		Load("Start");
		Frames(2);
		Assert.True(Drawn("texture document") && Drawn("texture start") && Drawn("texture underscore"));
		Assert.True(Plane.GetComponent<Animation>().isPlaying);
		Assert.True(Plane.position.z > 0);
		Click(10, 590);
		Assert.Contains("scene Level", Engine.log);
		Assert.NotNull(GameObject.Find("ScriptManager"));
	}

	[Fact]
	public void LevelStartScreenHoldsSpeedAndRangeUntilAClick()
	{
		Load("Level");
		Frames(100);
		Assert.Equal(0, Manager.gameSpeed);
		Assert.Equal(0, Manager.towerShootingDistance);
		Assert.Equal(0, Cam.position.z);
		Assert.True(Drawn("texture start"));
		Click();
		Assert.Equal(5, Manager.gameSpeed);
		Assert.Equal(10, Manager.towerShootingDistance);
		Assert.False(Drawn("texture start"));
		Assert.True(Cam.position.z > 0);
	}

	[Fact]
	public void SteeringMovesAndTiltsThePlaneWithinItsBounds()
	{
		Play();
		Input.axes["Horizontal"] = 1;
		Input.axes["Vertical"] = 1;
		Frames(150);
		Assert.InRange(Plane.position.x, 14.9f, 15.3f);
		Assert.Equal(359, Plane.eulerAngles.z, 1);
		Assert.InRange(Plane.position.z - Cam.position.z, 9.9f, 10.3f);
		Input.axes["Horizontal"] = -1;
		Input.axes["Vertical"] = -1;
		Frames(300);
		Assert.InRange(Plane.position.x, -15.3f, -14.9f);
		Assert.InRange(Plane.position.z - Cam.position.z, -10.3f, -9.9f);
		Input.axes.Clear();
		float gap = Plane.position.z - Cam.position.z;
		Frames(50);
		Assert.Equal(gap, Plane.position.z - Cam.position.z, 3);
	}

	[Fact]
	public void TheMapGoesOnPieceAfterPieceAndWraps()
	{
		Play();
		// Range zero keeps towers from firing, as the start-screen test shows, so 1900 frames can
		// pass without hits ending the run.
		Manager.towerShootingDistance = 0;
		Assert.Equal(100, GameObject.Find("Map2(Clone)").transform.position.z);
		Frames(1900);
		// Map2 starts at 100 and Map is found at 200 after 1900 frames, so pieces 100 long keep
		// moving ahead of each other.
		Assert.Equal(200, GameObject.Find("Map(Clone)").transform.position.z);
		Frames(2);
		Assert.Contains(Engine.objects, g => (g.name == "Camp(Clone)" || g.name == "Tower(Clone)") && g.transform.position.z > 150);
	}

	[Fact]
	public void SpawnPointsBecomeCampsOrTowersByTheRebelsShare()
	{
		Load("Level", 7);
		Frames(1);
		var expected = new System.Collections.Generic.List<string>();
		var random = new System.Random(7);
		// For each of eight spawn points, Next(0, 2) == 0 puts something there, then Next(1, 100)
		// of at most 50 makes it a camp; points alternate x of -6 and 6 at z from -40 to 30 in
		// steps of 10.
		for (int i = 0; i < 8; i++)
			if (random.Next(0, 2) == 0)
				expected.Add((random.Next(1, 100) <= 50 ? "Camp(Clone)" : "Tower(Clone)") + new Vector3(i % 2 == 0 ? -6 : 6, 0, -40 + 10 * i));
		var placed = Engine.objects.Where(g => g.name == "Camp(Clone)" || g.name == "Tower(Clone)")
			.Select(g => g.name + new Vector3(g.transform.position.x, 0, g.transform.position.z));
		Assert.Equal(expected, placed);
		// Every spawn point below z 50 ends up inactive, whether it was used or not.
		Assert.All(Engine.objects.Where(g => g.name == "SpawnPoint" && g.transform.position.z < 50), g => Assert.False(g.activeSelf));
	}

	[Fact]
	public void TowersFireOnceTheStartScreenIsClicked()
	{
		Load("Level");
		Frames(1);
		GameObject.Find("Tower(Clone)").transform.position = new Vector3(4, 0.5f, 4);
		// The tower sits beside the plane's start, so any hit before the click would show in
		// lifes.
		Frames(200);
		Assert.Equal(10, AirPlane.instance.lifes);
		Click();
		Frames(150);
		Assert.True(AirPlane.instance.lifes < 10);
		Assert.True(Played("BulletHit"));
		// Smoke grows by 26 per life lost: after three hits emissionRate is 78.
		Assert.Equal(26 * (10 - AirPlane.instance.lifes), AirPlane.instance.SmokeEmitters[0].emissionRate);
	}

	[Fact]
	public void ThreeBombsExplodeATower()
	{
		Play();
		Manager.towerShootingDistance = 0;
		var tower = GameObject.Find("Tower(Clone)");
		// The tower is 20 ahead and 2.5 below the plane; the mouse follows its screen point each
		// frame while the button stays held.
		tower.transform.position = Plane.position + new Vector3(0, -2.5f, 20);
		Input.mouse[0] = true;
		for (int i = 0; i < 60; i++) {
			Input.mousePosition = Camera.main.WorldToScreenPoint(tower.transform.position);
			Frames(1);
		}
		// Holding for 60 frames logs a single Shot sound; the 240 frames after give the bombs time
		// to land.
		Assert.Equal(1, Engine.log.Count(l => l == "sound Shot"));
		Frames(240);
		Assert.True(Played("Explosion"));
		Assert.False(tower);
		Assert.Equal(10, PlayerScore.currentPlaythroughScore);
	}

	[Fact]
	public void ACrateOnAnUnarmedCampArmsItAndRaisesTheRebels()
	{
		Play();
		var camp = GameObject.Find("Camp(Clone)");
		camp.transform.position = new Vector3(Plane.position.x, 0.3f, Plane.position.z);
		Click(400, 300, 1);
		Frames(5);
		Assert.True(Played("Parachute") && Played("CrowdCheer"));
		Assert.True(camp.GetComponent<DroppOffPoint>().hasBeenArmed);
		// Rebels start at 20, so the crate adds 10; the run score grows by twice the rebel points
		// raised, here 20.
		Assert.Equal(30, Manager.rebelScore);
		Assert.Equal(20, PlayerScore.currentPlaythroughScore);
		Assert.Null(GameObject.Find("Cargo(Clone)"));
	}

	[Fact]
	public void CratesOnAnArmedCampOrEmptyGroundRaiseTheGovernment()
	{
		Play();
		var camp = GameObject.Find("Camp(Clone)");
		camp.transform.position = new Vector3(Plane.position.x, 0.3f, Plane.position.z);
		camp.GetComponent<DroppOffPoint>().hasBeenArmed = true;
		Click(400, 300, 1);
		Frames(5);
		// Government also starts at 20, so this crate adds 10.
		Assert.Equal(30, Manager.enemyScore);
		Assert.True(Played("Stupid"));
		// A drag of 16 to the left puts the arrow 6.4 and the target 12.8 to the left.
		Input.mouse[1] = true;
		Frames(1);
		Input.axes["Mouse X"] = -1;
		Frames(20);
		Assert.Equal(Plane.position.x - 6.4f, GameObject.Find("Arrow(Clone)").transform.position.x, 2);
		Input.mouse[1] = false;
		Frames(1);
		Assert.Null(GameObject.Find("Arrow(Clone)"));
		Frames(100);
		// The crate dropped on empty ground adds 10 more to the government while rebels stay at
		// 20.
		Assert.Equal(40, Manager.enemyScore);
		Assert.Equal(20, Manager.rebelScore);
	}

	[Fact]
	public void TheHudSizesEachBarByItsShare()
	{
		Play();
		// This gives 40 rebels, 20 government and 40 neutral; at 8 pixels a point on an 800-wide
		// screen the bars are 320 and 160 wide, the government one ending at the right edge, and
		// Score 40 is twice the 20 raised.
		Manager.raiseRebels(20);
		Frames(1);
		Assert.True(Drawn("label Score 40"));
		Assert.True(Drawn("texture rebelBar (0, 0, 320, 600)"));
		Assert.True(Drawn("texture governmentBar (640, 0, 160, 600)"));
	}

	[Fact]
	public void PauseFreezesTheGameAndResumes()
	{
		Play();
		Input.keys.Add(KeyCode.P);
		Frames(1);
		Assert.NotNull(GameObject.Find("Pause"));
		float z = Cam.position.z, time = Time.time;
		Frames(50);
		Assert.Equal(z, Cam.position.z);
		Assert.Equal(time, Time.time);
		Assert.Equal(0, Manager.towerShootingDistance);
		Input.keys.Add(KeyCode.Escape);
		// Escape ends the pause; the second frame lets the resumed game move the camera.
		Frames(2);
		Assert.Null(GameObject.Find("Pause"));
		Assert.Equal(10, Manager.towerShootingDistance);
		Assert.True(Cam.position.z > z);
	}

	[Fact]
	public void AtZeroLivesThePlaneFallsOnceAndTheLoseSceneLoads()
	{
		Play();
		AirPlane.instance.lifes = 0;
		// A hit with lifes already at 0 starts the fall; Crash must still be logged only once over
		// the following frames.
		Manager.playerHit();
		Frames(50);
		Assert.True(GameManager.hasLost);
		Assert.True(Plane.position.y < 3);
		Frames(110);
		Assert.Equal(1, Engine.log.Count(l => l == "sound Crash"));
		Assert.Contains("scene Lose", Engine.log);
	}

	[Fact]
	public void TheScorePoolTakesFromNeutralFirstAndLosesAtAHundred()
	{
		Play();
		// Neutral is spent first: 20/20/60 becomes 70/20/10, then raiseRebels(20) takes the last
		// 10 neutral and 10 from the government.
		Manager.raiseRebels(50);
		Assert.Equal(new[] { 70f, 20, 10 }, new[] { Manager.rebelScore, Manager.enemyScore, Manager.neutralScore });
		Manager.raiseRebels(20);
		Assert.Equal(new[] { 90f, 10, 0 }, new[] { Manager.rebelScore, Manager.enemyScore, Manager.neutralScore });
		Manager.raiseGovernment(30);
		Assert.Equal(new[] { 60f, 40, 0 }, new[] { Manager.rebelScore, Manager.enemyScore, Manager.neutralScore });
		Assert.Equal(140, PlayerScore.currentPlaythroughScore);
		// With neutral empty all 60 come from the rebels, putting the government at 100; the later
		// raiseRebels(10) leaves rebels at 0.
		Manager.raiseGovernment(60);
		Frames(1);
		Assert.True(GameManager.hasLost);
		Manager.raiseRebels(10);
		Assert.Equal(0, Manager.rebelScore);
		Frames(160);
		Assert.Contains("scene Lose", Engine.log);
	}

	[Fact]
	public void AHundredRebelPointsWin()
	{
		Play();
		// 20 starting rebels plus 80 reach 100.
		Manager.raiseRebels(80);
		Frames(1);
		Assert.Contains("scene Win", Engine.log);
	}

	[Fact]
	public void TheLoseScreenRanksATieAboveTheOlderEntryAndTakesAName()
	{
		// Scoring 30 ties C; the new entry goes above it at third, moving C to 4 and D to 5 and
		// dropping E.
		ScoreScreen("Lose", 30, 50, 40, 30, 20, 10);
		Assert.True(Drawn("field Your Name") && Drawn("label 4 C") && Drawn("label 5 D"));
		// Nine backspaces clear the nine characters of "Your Name" before "Bob" is typed.
		Input.inputString = new string('\b', 9) + "Bob";
		Frames(1);
		Assert.True(Drawn("field Bob"));
		Click(100, 200);
		Assert.Contains("scene Level", Engine.log);
		// Saved keys count from zero, so third place is hsName2.
		Assert.Equal("Bob", PlayerPrefs.GetString("hsName2", null));
		Assert.Equal("C", PlayerPrefs.GetString("hsName3", null));
	}

	[Fact]
	public void TheWinScreenBlinksAndShowsAnUnplacedScore()
	{
		// A score of 0 falls below the default table, so first place shows the default Poor Pilot
		// entry.
		ScoreScreen("Win", 0);
		Assert.True(Drawn("label Your Score: 0") && Drawn("label 1 Poor Pilot") && Drawn("texture underscoreImg"));
		// The underscore is hidden after 30 frames and back after 25 more.
		Frames(30);
		Assert.False(Drawn("texture underscoreImg"));
		Frames(25);
		Assert.True(Drawn("texture underscoreImg"));
		Click(600, 100);
		Assert.Contains("scene Level", Engine.log);
	}

	[Fact]
	public void RankingOnTheOtherScreens()
	{
		ScoreScreen("Win", 30, 50, 40, 30, 20, 10);
		Assert.True(Drawn("label 2 B") && Drawn("field Your Name") && Drawn("label 4 C"));
		ScoreScreen("Lose", 5);
		Assert.True(Drawn("label Your Score: 5") && Drawn("label 5 Poor Pilot"));
	}

	[Fact]
	public void HighScoresKeepFiveBetweenRuns()
	{
		// An empty prefs file gives five Poor Pilot entries of 10; 20 takes first place under the
		// name Anonymous because nothing was typed.
		ScoreScreen("Lose", 20);
		Click(100, 200);
		var restarted = Path.GetTempFileName();
		// Reading a copy of the saved file through a new path acts like a later run loading what
		// this one stored.
		File.Copy(PlayerPrefs.path, restarted, true);
		PlayerPrefs.path = restarted;
		Assert.Equal(("Anonymous", 20), (PlayerScore.highScoreList[0].playerName, PlayerScore.highScoreList[0].playerScore));
		Assert.All(PlayerScore.highScoreList.Skip(1).Take(4), s => Assert.Equal(("Poor Pilot", 10), (s.playerName, s.playerScore)));
		Assert.Null(PlayerPrefs.GetString("hsName5", null));
	}

	[Fact]
	public void EachSoundTheGameAsksForHasItsClip()
	{
		Play();
		var names = new[] { "BulletHit", "CrowdCheer", "Stupid", "Crash", "Parachute", "Shot", "Explosion" };
		foreach (var name in names)
			AudioBank.instance.PlayClip(name);
		// Each clip must be logged in the same order it was asked for, as the last seven entries.
		Assert.Equal(names.Select(n => "sound " + n), Engine.log.Skip(Engine.log.Count - names.Length));
	}
}
