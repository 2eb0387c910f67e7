// The engine's part for the game: what each level's scene would hold, built in code with the game's
// own scripts and their public fields, registered with the engine stand-in's Application.LoadLevel;
// the frames; and the other device of a match, through the Play Game Services stand-in.
// It holds no rule of the game. An object whose Awake reads its fields (PositionGUI) is made as a
// prefab and instantiated, since a scene sets the fields before Awake.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Levels
{
	/// <summary>
	/// Must run before the first Application.LoadLevel, which builds a level only from what is
	/// stored here under its name.
	/// </summary>
	public static void Register()
	{
		Engine.levels["main_menu"] = MainMenu;
		// Three battle names share one builder, which tells the winter level apart by
		// Application.loadedLevelName, set just before the builder runs.
		Engine.levels["level_city"] = Battle;
		Engine.levels["level_frontline"] = Battle;
		Engine.levels["level_frontline_winter"] = Battle;
	}

	/// <summary>Runs frames for that many seconds of game time.</summary>
	public static void Run(float seconds)
	{
		// The end is fixed before the loop and each Engine.Frame adds Time.deltaTime, 0.02, so
		// Run(0.1f) gives about five frames and Run(0.02f) one; zero or less runs none.
		for (float end = Time.time + seconds; Time.time < end; )
			Engine.Frame();
	}

	/// <summary>A message from the other device, as the plug-in hands it on.</summary>
	public static void Receive(string message)
	{
		// Sent as participant "p_2", while the stub's local player is "p_1"; a script must have
		// subscribed to the event first, or the null delegate throws.
		GPGMultiplayerManager.onRealTimeMessageReceivedEvent("p_2", Encoding.UTF8.GetBytes(message));
	}

	/// <summary>The messages sent to the other device so far, as text.</summary>
	public static List<string> Sent()
	{
		List<string> messages = new List<string>();
		// Decodes every entry, reliable or not, in send order, and removes none.
		foreach (var message in GPGMultiplayer.sent)
			messages.Add(Encoding.UTF8.GetString(message.bytes));
		return messages;
	}

	public static GameObject Make(string name, float x = 0, float y = 0, float z = 0)
	{
		// The public constructor makes the object live at once, so each later AddComponent on it
		// runs Awake and OnEnable before the caller sets any field.
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static void MainMenu()
	{
		Make("Settings").AddComponent<Settings>();
		Make("MultiController").AddComponent<MultiController>();
		Make("GPGSMultiEventListener").AddComponent<GPGSMultiEventListener>();
		ControlMainMenu menu = Make("Controller").AddComponent<ControlMainMenu>();
		// Set after AddComponent returns, so only code run from the next frame on sees them.
		menu.intervalBetweenButtons = 0.1f;
		menu.intervalBetweenButtonGroups = 0.5f;
		ButtonGroup("MultiplayerButtons", true, "ButtonQuickMatch", "ButtonInvite", "ButtonInbox");
		ButtonGroup("MultiSearching", false, "LabelSearching", "ButtonCancel");
		Make("Fade").AddComponent<FunctionFade>();
	}

	static void ButtonGroup(string name, bool autoLoad, params string[] buttons)
	{
		FunctionButtonGroup group = Make(name).AddComponent<FunctionButtonGroup>();
		group.autoLoadButtonGroup = autoLoad;
		// Filled after AddComponent, so any Awake of the group sees buttonOrder still null.
		group.buttonOrder = new Transform[buttons.Length];
		for (int i = 0; i < buttons.Length; i++)
		{
			// Buttons go one unit apart downward, at y 0, -1 and -2 for three names, and are not
			// parented to the group.
			GameObject button = Make(buttons[i], 0, -i);
			// Program reads button.animation, which is null without this.
			button.AddComponent<Animation>();
			group.buttonOrder[i] = button.transform;
		}
	}

	static void Battle()
	{
		GameObject player = Make("Player", 0, 1);
		LifePlayer lifePlayer = player.AddComponent<LifePlayer>();
		lifePlayer.maxLife = 100;
		lifePlayer.radius = 4;
		// Life bars are separate objects; Program finds them by name and reads their localScale.x.
		lifePlayer.lifeBar = Make("PlayerLifeBar").transform;
		player.AddComponent<TankCollision>();
		GameObject enemy = Make("Enemy", 0, 1);
		LifeEnemy lifeEnemy = enemy.AddComponent<LifeEnemy>();
		lifeEnemy.maxLife = 100;
		lifeEnemy.radius = 4;
		lifeEnemy.lifeBar = Make("EnemyLifeBar").transform;
		enemy.AddComponent<TankCollision>();

		Transform startPoints = Make("StartPoints").transform;
		// Parented so StartPoints enumerates the four in this order; each keeps its own world
		// position.
		Make("StartPoint", -20, 0, -20).transform.parent = startPoints;
		Make("StartPoint", 20, 0, 20).transform.parent = startPoints;
		Make("StartPoint", -20, 0, 20).transform.parent = startPoints;
		Make("StartPoint", 15, 0, -15).transform.parent = startPoints;

		GameObject controller = Make("Controller");
		controller.AddComponent<ControlGame>().nations = new Nation[] { Nation("USSR", "T-34", "IS-2"), Nation("Germany", "Panzer IV", "Tiger"), Nation("USA", "Sherman") };
		ControlGUI gui = controller.AddComponent<ControlGUI>();
		gui.nationPlayerHolder = Make("NationPlayerHolder", -6, 4, 30).transform;
		gui.nationEnemyHolder = Make("NationEnemyHolder", 6, 4, 30).transform;
		InitializeGame init = controller.AddComponent<InitializeGame>();
		init.startPoints = startPoints;
		init.player = player.transform;
		init.enemy = enemy.transform;
		ControlTank controlTank = controller.AddComponent<ControlTank>();
		controlTank.player = player.transform;
		controlTank.turret = Make("PlayerTurret").transform;
		controlTank.impactObject = ImpactPrefab("impact");
		controlTank.impactObjectNoCrater = ImpactPrefab("impact_nocrater");
		ControlEnemy controlEnemy = controller.AddComponent<ControlEnemy>();
		controlEnemy.enemy = enemy.transform;
		controlEnemy.turret = Make("EnemyTurret").transform;

		Make("CameraHolder", 0, 10, -15).AddComponent<FunctionCameraHolder>();
		Make("GUICamera", 0, 0, -10).AddComponent<Camera>();
		GameObject label = Make("RoundLabel");
		label.AddComponent<Animation>().clip = "round_label";
		label.AddComponent<StartRoundLabelAnimation>();
		Make("Fade").AddComponent<FunctionFade>();

		GameObject barrel = Make("Barrel", 8, 0.5f, 0);
		barrel.AddComponent<Collider>();
		barrel.AddComponent<Rigidbody>();
		barrel.AddComponent<BarrelExplosion>().power = 20;
		// The body is placed at the truck's position by hand, since a stub child does not follow
		// its parent.
		Transform truck = Make("teherauto_01", -8, 0, 0).transform;
		GameObject truckBody = Make("truck_body", -8, 0, 0);
		truckBody.transform.parent = truck;
		truckBody.AddComponent<Collider>();
		truckBody.AddComponent<Rigidbody>();
		truckBody.AddComponent<MeshFilter>().mesh = new Mesh { name = "truck" };
		truckBody.AddComponent<TruckDestroyMesh>().destroyedMesh = new Mesh { name = "truck_destroyed" };
		if (Application.loadedLevelName == "level_frontline_winter")
		{
			GameObject snow = Make("Snow", 0, 20);
			snow.AddComponent<ParticleSystem>();
			snow.AddComponent<FunctionSnowFall>();
		}

		Gui("PointsPanel", positionX.left, positionY.top, 1.5f, 0.5f, false);
		Gui("TopBar", positionX.center, positionY.top, 0, 0.25f, true);
		Transform marker = Gui("JoystickMarker", positionX.left, positionY.bottom, 2, -2, false);
		Make("Joystick").AddComponent<PositionJoystick>().marker = marker;
		FollowTransform follow = Make("PlayerMarker").AddComponent<FollowTransform>();
		follow.targetTransform = player.transform;
		follow.faceForward = true;
	}

	/// <summary>
	/// Nation("USA", "Sherman") gives the sign prefab "sign_USA" and one tank with prefabs
	/// "Sherman" and "Sherman winter".
	/// </summary>
	static Nation Nation(string name, params string[] tankNames)
	{
		Nation nation = new Nation { name = name, guiSign = Engine.Prefab("sign_" + name).transform, tanks = new Tank[tankNames.Length] };
		for (int i = 0; i < tankNames.Length; i++)
			nation.tanks[i] = new Tank { name = tankNames[i], prefabTank = TankPrefab(tankNames[i]), prefabTankWinter = TankPrefab(tankNames[i] + " winter") };
		return nation;
	}

	static Transform TankPrefab(string name)
	{
		GameObject tank = Engine.Prefab(name);
		// The mesh carries the prefab's name, which Program's ShowTanks prints for each tank copy
		// it finds.
		tank.AddComponent<MeshFilter>().mesh = new Mesh { name = name };
		return tank.transform;
	}

	static Transform ImpactPrefab(string name)
	{
		GameObject prefab = Engine.Prefab(name);
		Impact impact = prefab.AddComponent<Impact>();
		impact.power = 40;
		impact.expPower = 10;
		// Each call makes a new frag prefab, so the two shell kinds hold different ones.
		impact.fragObject = Engine.Prefab("frag");
		return prefab.transform;
	}

	static Transform Gui(string name, positionX x, positionY y, float offsetX, float offsetY, bool stretched)
	{
		GameObject prefab = Engine.Prefab(name);
		PositionGUI gui = prefab.AddComponent<PositionGUI>();
		gui.posX = x;
		gui.posY = y;
		gui.offsetX = offsetX;
		gui.offsetY = offsetY;
		gui.isStretchedToWidth = stretched;
		// Only a stretched element gets a Renderer, with its 2 by 0.5 bounds set by hand, as the
		// stub computes none.
		if (stretched)
			prefab.AddComponent<Renderer>().bounds.size = new Vector3(2, 0.5f, 0);
		// Instantiate names the copy name(Clone); renaming it back lets GameObject.Find reach it
		// by the plain name, while the prefab stays out of the level.
		Transform copy = (Transform)Object.Instantiate(prefab.transform, Vector3.zero, Quaternion.identity);
		copy.name = name;
		return copy;
	}
}
