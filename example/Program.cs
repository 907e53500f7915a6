/*
 * The start: does the host's part that Unity plays for the scripts. It builds the four scenes in
 * code from the game's classes, with blank placeholder art and plain boxes, loads Start, then runs
 * frames on commands typed one a line (see README.md), printing sounds, scene loads and Debug
 * messages as they happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builders for the four scenes, one method each. Register pairs each name with its builder so that
/// Application.LoadLevel can find it. The order of the array gives each scene its index: Start 0,
/// Level 1, Win 2, Lose 3. That index is the one passed with OnLevelWasLoaded.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Application.levels = new (string, Action)[] { ("Start", BuildStart), ("Level", BuildLevel), ("Win", BuildWin), ("Lose", BuildLose) };
	}

	// Blank art, named after its field.
	static Texture2D Art(string name) => new Texture2D(1, 1) { name = name };

	/// <summary>
	/// A cube primitive comes with a Renderer and a Collider. The engine's overlap test uses the
	/// collider's lossyScale, so the scale given here is also the box that is hit.
	/// </summary>
	static GameObject Box(string name, Vector3 position, Vector3 scale)
	{
		var box = GameObject.CreatePrimitive(PrimitiveType.Cube);
		box.name = name;
		box.transform.position = position;
		box.transform.localScale = scale;
		return box;
	}

	/// <summary>
	/// The parent is set before the local position. This matters because a child's world position
	/// is its local position scaled by the parent's lossyScale.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 localPosition = default)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}

	static void BuildStart()
	{
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		var plane = Box("Plane", Vector3.zero, Vector3.one);
		plane.AddComponent<Animation>();
		plane.AddComponent<planeLevelMovement>();
		var gui = new GameObject("StartGui").AddComponent<StartGui>();
		gui.document = Art("document");
		gui.start = Art("start");
		gui.underscore = Art("underscore");
		gui.plane = plane;
	}

	/// <summary>
	/// GameManager, AudioBank, AudioSource and GameGui all go on one object. PlayClip plays through
	/// that same object's AudioSource.
	/// </summary>
	static void BuildLevel()
	{
		var scriptManager = new GameObject("ScriptManager");
		var manager = scriptManager.AddComponent<GameManager>();
		manager.pauseObj = new GameObject("Pause");
		// While inactive, the pause object and anything under it stay out of Engine.Active(). They
		// neither run nor are found until activated.
		manager.pauseObj.SetActive(false);
		manager.document = Art("document");
		manager.start = Art("start");
		manager.underscore = Art("underscore");
		var bank = scriptManager.AddComponent<AudioBank>();
		// PlayClip picks clips by these names, and each one played is logged as "sound" and its
		// name.
		bank.clips = "BulletHit CrowdCheer Stupid Crash Parachute Shot Explosion".Split(' ').Select(n => new AudioClip { name = n }).ToArray();
		scriptManager.AddComponent<AudioSource>();
		var hud = scriptManager.AddComponent<GameGui>();
		hud.governmentBar = Art("governmentBar");
		hud.rebelBar = Art("rebelBar");
		hud.neutralBar = Art("neutralBar");
		hud.interfaceBar = Art("interfaceBar");
		hud.interfaceOverlay = Art("interfaceOverlay");
		hud.myGUIStyle = "score";

		// Looking straight down, so screen up is world +z.
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.AddComponent<CamMovement>();
		cam.transform.position = new Vector3(0, 30, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);

		// The plane flies at y 3, in the tower bullets' path and above the bombs'.
		var plane = Box("Plane", new Vector3(0, 3, 0), new Vector3(2, 1, 2));
		plane.tag = "Player";
		var airPlane = plane.AddComponent<AirPlane>();
		airPlane.movementSpeedSidewards = 10;
		airPlane.movementSpeedFrontways = 10;
		airPlane.maxCoordinateX = 15;
		airPlane.minCoordinateX = -15;
		airPlane.maxCoordinateZ = 10;
		airPlane.minCoordinateZ = -10;
		airPlane.SmokeEmitters = new[] { Child(plane, "SmokeLeft").AddComponent<ParticleSystem>(), Child(plane, "SmokeRight").AddComponent<ParticleSystem>() };
		var gun = plane.AddComponent<GunControl>();
		var bomb = Box("Bomb", Vector3.zero, Vector3.one * 0.5f);
		bomb.AddComponent<PlayerBullet>();
		bomb.AddComponent<Rigidbody>().useGravity = false;
		// Prefab removes the template, with its children, from the running scene. Only copies made
		// from it start, move and collide.
		gun.bombObject = Engine.Prefab(bomb);
		var cargo = new GameObject("Cargo");
		cargo.AddComponent<Cargo>();
		gun.cargoObject = Engine.Prefab(cargo);
		gun.arrowObject = Engine.Prefab(new GameObject("Arrow"));

		// A tower reaches from y -1.5 to 2.5, so the bombs at y 1 hit it.
		var tower = Box("Tower", Vector3.zero, new Vector3(2, 4, 2));
		var towerControl = tower.AddComponent<TowerControl>();
		Child(Child(tower, "Tower_Top"), "Gun");
		towerControl.explosion = Child(tower, "Explosion").AddComponent<ParticleSystem>();
		var bullet = Box("TowerBullet", Vector3.zero, Vector3.one * 0.5f);
		bullet.AddComponent<TowerBulletScript>();
		towerControl.bulletPrefab = Engine.Prefab(bullet);
		Engine.Prefab(tower);
		var camp = new GameObject("Camp");
		camp.AddComponent<DroppOffPoint>();
		Engine.Prefab(camp);

		var map = new GameObject("MapSwitcher").AddComponent<MapSwitcher>();
		// The first piece stays live in the scene, and the second becomes a template. Both refer
		// to the same tower and camp templates, which lie outside each piece. Instantiate leaves
		// such references pointing at those shared templates.
		map.levelMaps = new[] { Piece("Map", tower, camp), Engine.Prefab(Piece("Map2", tower, camp)) };
	}

	// A piece 40 by 100 with eight spawn points in two rows along it.
	static GameObject Piece(string name, GameObject tower, GameObject camp)
	{
		var piece = new GameObject(name);
		piece.transform.localScale = new Vector3(40, 1, 100);
		var spawner = piece.AddComponent<SpawnManager>();
		spawner.camp = camp;
		spawner.tower = tower;
		spawner.spawnPoints = new List<GameObject>();
		// The container keeps the piece's scale, so a point's local x of ±0.15 becomes world x ±6.
		// Its local z of -0.4 + i·0.1 becomes world z -40, -30 and so on up to 30, for i from 0 to
		// 7.
		var points = Child(piece, "SpawnPoints");
		for (int i = 0; i < 8; i++)
			Child(points, "SpawnPoint", new Vector3(i % 2 == 0 ? -0.15f : 0.15f, 0, -0.4f + i * 0.1f));
		return piece;
	}

	static void BuildWin()
	{
		var win = new GameObject("WinScreen").AddComponent<WinScreenHandler>();
		win.backgroundImg = Art("backgroundImg");
		win.buttonImg = Art("buttonImg");
		win.underscoreImg = Art("underscoreImg");
		win.myGUIStyle = "name";
		win.pointGUIStyle = "points";
		win.headGUIStyle = "head";
	}

	static void BuildLose()
	{
		var lose = new GameObject("LoseScreen").AddComponent<LoseScreenHandler>();
		lose.backgroundImg = Art("backgroundImg");
		lose.buttonImg = Art("buttonImg");
		lose.myGUIStyle = "name";
		lose.pointGUIStyle = "points";
		lose.headGUIStyle = "head";
	}
}

public static class Program
{
	/// <summary>
	/// Counts how many Engine.log entries have been printed. It persists across Frames calls, so
	/// each entry is printed once.
	/// </summary>
	static int printed;

	/// <summary>
	/// Log output is flushed after every frame, so it appears interleaved frame by frame.
	/// </summary>
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) {
			Engine.Frame();
			for (; printed < Engine.log.Count; printed++)
				Console.WriteLine(Engine.log[printed]);
		}
	}

	static void Main()
	{
		Scenes.Register();
		// LoadLevel only records the name. The Start scene is built at the end of this first
		// frame, and its Start methods run on the next frame.
		Application.LoadLevel("Start");
		Frames(1);
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Dropping empty entries makes a blank line give an empty array. FirstOrDefault then
			// returns null, which is ignored.
			var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (word.FirstOrDefault()) {
			// Everything between the command and the last word is the axis name. For example,
			// "axis Mouse X 0.5" sets "Mouse X" to 0.5. The value stays set until it is changed
			// again.
			case "axis": Input.axes[string.Join(" ", word[1..^1])] = float.Parse(word[^1]); break;
			// The key counts as pressed only until the end of the next frame, because EndFrame
			// clears the key set.
			case "key": Input.keys.Add(Enum.Parse<KeyCode>(word[1])); break;
			// The position is in pixels from the bottom left. GUI.Button flips y against
			// Screen.height before testing it.
			case "mouse": Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0); break;
			// GetMouseButtonDown is true only on the first frame after this. Each frame's end
			// copies the button state into lastMouse.
			case "down": Input.mouse[int.Parse(word[1])] = true; break;
			case "up": Input.mouse[int.Parse(word[1])] = false; break;
			// Words are rejoined with single spaces, and each typed \b becomes a backspace, which
			// TextField uses to remove one character. Several type lines before a frame add up.
			case "type": Input.inputString += string.Join(" ", word.Skip(1)).Replace("\\b", "\b"); break;
			case "frames": Frames(int.Parse(word[1])); break;
			// Prints only the most recent frame's OnGUI pass, because GUI.Begin clears the list
			// each frame.
			case "screen": GUI.drawn.ForEach(Console.WriteLine); break;
			case "objects":
				// Lists only active root objects, with world positions shown to one decimal.
				foreach (var g in Engine.objects.Where(g => g.activeInHierarchy && g.transform.parent == null))
					Console.WriteLine(g.name + " " + g.transform.position);
				break;
			case null: break;
			default: Console.WriteLine("unknown: " + line); break;
			}
		}
	}
}
