using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Hears the notifications that nothing in the game observes.</summary>
public class Listener : MonoBehaviour
{
	public List<string> heard = new List<string>();

	public void TankCollided() { heard.Add("TankCollided"); }
	public void EnemyFlee() { heard.Add("EnemyFlee"); }
	public void ShakeCamera() { heard.Add("ShakeCamera"); }
	public void SetTankParts() { heard.Add("SetTankParts"); }
	public void ChangeSearchingLabel() { heard.Add("ChangeSearchingLabel"); }

	/// <summary>
	/// Register before the code that posts runs, or earlier posts are lost; Job06 calls this
	/// between loading and running for that reason.
	/// </summary>
	public static Listener Listen(params string[] names)
	{
		Listener listener = new GameObject("Listener").AddComponent<Listener>();
		foreach (string name in names)
			NotificationCenter.DefaultCenter().AddObserver(listener, name);
		return listener;
	}
}

/// <summary>One test a job of ../shared/jobs.md, each started as the engine starts it, on the example's levels.</summary>
public class JobTests
{
	/// <summary>
	/// xUnit constructs the class once per test, so this clears every static the game and the fakes
	/// share: culture, prefs, match flags, the sent log, the room, the banner, the screen size and
	/// the random seed. The fixed seed 7 makes random draws repeat from run to run.
	/// </summary>
	public JobTests()
	{
		Engine.Reset();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerPrefs.DeleteAll();
		MultiController.isMultiplayerMode = MultiController.isHost = false;
		Settings.isLite = true;
		PlayGameServices.signedIn = false;
		GPGMultiplayer.sent.Clear();
		GPGMultiplayer.room = null;
		AdMob.bannerShown = false;
		Screen.width = 1280;
		Screen.height = 800;
		UnityEngine.Random.seed = 7;
		Levels.Register();
	}

	/// <summary>
	/// Running 0.02 seconds after loading lets the new scene's startup work finish before a test
	/// inspects it.
	/// </summary>
	internal static void Load(string level)
	{
		Application.LoadLevel(level);
		Levels.Run(0.02f);
	}

	/// <summary>A level of a match, reached from main_menu as in the game.</summary>
	internal static void LoadMatch(string level, bool host)
	{
		MultiController.isMultiplayerMode = true;
		MultiController.isHost = host;
		Load("main_menu");
		Load(level);
	}

	/// <summary>
	/// GameObject.Find returns null for a missing object, so these helpers throw instead of failing
	/// an assertion; Job11 calls GameObject.Find directly when checking that an object is gone.
	/// </summary>
	internal static Transform Find(string name) { return GameObject.Find(name).transform; }
	internal static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	/// <summary>
	/// A full bar has x scale 1, so Job10's payload 40 reads as 0.4.
	/// </summary>
	internal static float Life(string side) { return Find(side + "LifeBar").localScale.x; }
	/// <summary>
	/// The side must have exactly one child, or Single throws; the answer is that child's mesh
	/// name.
	/// </summary>
	internal static string TankOf(string side) { return Find(side).Cast<Transform>().Single().GetComponent<MeshFilter>().mesh.name; }

	/// <summary>
	/// The shooter is set so the damage rules can skip a tank's own shells; the Impact is returned
	/// so a caller can change its power before the next run.
	/// </summary>
	internal static Impact Shell(Vector3 at, string shooter)
	{
		Transform shell = (Transform)Object.Instantiate(ControlTank.instance.impactObject, at, Quaternion.identity);
		shell.GetComponent<Impact>().shooter = shooter;
		return shell.GetComponent<Impact>();
	}

	[Fact]
	public void Job01_ButtonGroupsComeInIntervalBetweenButtonsApart()
	{
		Load("main_menu");
		FunctionButtonGroup group = Get<FunctionButtonGroup>("MultiplayerButtons");
		Transform[] buttons = group.buttonOrder;
		// All three buttons begin at x 100. Only the first starts its clip at once, and the second
		// starts 0.1 seconds later.
		Assert.All(buttons, b => Assert.Equal(100, b.position.x));
		Assert.Equal(new[] { true, false, false }, buttons.Select(b => b.animation.IsPlaying("button_right_to_center")));
		Levels.Run(0.1f);
		Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.animation.IsPlaying("button_right_to_center")));
		// The other three routines are checked for the same stagger; the extra 0.2 seconds lets
		// each one run on before the next starts.
		foreach (var (routine, clip) in new[] { (group.LoadButtonGroupFromLeft(), "button_left_to_center"), (group.UnloadButtonGroupToRight(), "button_center_to_right"), (group.UnloadButtonGroupToLeft(), "button_center_to_left") })
		{
			group.StartCoroutine(routine);
			Levels.Run(0.1f);
			Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.animation.IsPlaying(clip)));
			Levels.Run(0.2f);
		}
	}

	[Fact]
	public void Job02_ServicesSignInAndTheFirstCopiesStay()
	{
		Load("main_menu");
		Assert.True(PlayGameServices.isSignedIn());
		// Singletons are captured, then compared after a round trip through a level. Assert.True
		// on a UnityEngine.Object is false once it is destroyed.
		Object[] first = { MultiController.instance, Settings.instance, GPGSMultiEventListener.instance };
		Load("level_city");
		Load("main_menu");
		Assert.Equal(first, new Object[] { MultiController.instance, Settings.instance, GPGSMultiEventListener.instance });
		Assert.All(first, o => Assert.True(o));
		GPGMultiplayerManager.onPeerConnectedEvent("p_2");
		// One message, not two, shows that only one listener handles the peer event after the menu
		// was loaded twice.
		Assert.Single(Levels.Sent());
	}

	[Fact]
	public void Job03_AnInvitationOnTheMenuJoinsItsRoom()
	{
		Load("main_menu");
		GPGMultiplayerManager.onInvitationReceivedEvent("invitation_1");
		Assert.Equal("invitation_1", GPGMultiplayer.room);
	}

	[Fact]
	public void Job04_TheSideWithTheLargerTimeHostsAndLoadsTheLevel()
	{
		Load("main_menu");
		Listener listener = Listener.Listen("ChangeSearchingLabel");
		AdMob.bannerShown = true;
		// The banner is turned on first so the test can see hosting hide it.
		GPGMultiplayerManager.onPeerConnectedEvent("p_2");
		Assert.Equal(new[] { "ChangeSearchingLabel" }, listener.heard);
		Assert.True(MultiController.isMultiplayerMode);
		Assert.Equal(("p_2", true), (GPGMultiplayer.sent[0].to, GPGMultiplayer.sent[0].reliable));
		// After Load, Time.time is at least 0.02, so it exceeds the peer's 0 received next, and
		// this side becomes host.
		Assert.Equal("ReceiveStartNum;" + Time.time, Levels.Sent()[0]);
		Levels.Receive("ReceiveStartNum;0");
		Levels.Run(0.02f);
		Assert.True(MultiController.isHost);
		Assert.False(AdMob.bannerShown);
		string level = Levels.Sent()[1].Split(';')[1];
		Assert.Contains(level, new[] { "level_city", "level_frontline", "level_frontline_winter" });
		Assert.Equal("ReceiveSelectedScene;" + level, Levels.Sent()[1]);
		Assert.True(GPGMultiplayer.sent[1].reliable);
		Assert.Equal(level, Application.loadedLevelName);
	}

	[Fact]
	public void Job05_CancelledSearchSwapsTheButtonGroupsThenLeavesTheRoom()
	{
		Load("main_menu");
		GPGMultiplayer.room = "room_1";
		Transform searching = Get<FunctionButtonGroup>("MultiSearching").buttonOrder[0];
		Transform multiplayer = Get<FunctionButtonGroup>("MultiplayerButtons").buttonOrder[0];
		// A decline swaps the groups: the searching group leaves at once. The multiplayer group
		// enters, and the room is left, only between 0.4 and 0.6 seconds.
		GPGMultiplayerManager.onPeerDeclinedEvent("p_2");
		Assert.True(searching.animation.IsPlaying("button_center_to_right"));
		Levels.Run(0.4f);
		Assert.False(multiplayer.animation.IsPlaying("button_left_to_center"));
		Assert.Equal("room_1", GPGMultiplayer.room);
		Levels.Run(0.2f);
		Assert.True(multiplayer.animation.IsPlaying("button_left_to_center"));
		Assert.Null(GPGMultiplayer.room);
	}

	[Fact]
	public void Job06_SinglePlayerLevelDrawsPositionsNationsAndTanks()
	{
		// The level is loaded without running it, so the Listener is registered before startup
		// posts SetTankParts.
		Application.LoadLevel("level_city");
		Listener listener = Listener.Listen("SetTankParts");
		Levels.Run(0.02f);
		InitializeGame init = Get<InitializeGame>("Controller");
		Transform player = Find("Player"), enemy = Find("Enemy");
		// The enemy must stand on the start point farthest from the player's chosen one, and the
		// player at height 1.
		Transform farthest = Find("StartPoints").Cast<Transform>().OrderBy(p => (p.position - init.selectedPoint.position).magnitude).Last();
		Assert.Equal((init.selectedPoint.position.x, init.selectedPoint.position.z, 1f), (player.position.x, player.position.z, player.position.y));
		Assert.Equal((farthest.position.x, farthest.position.z), (enemy.position.x, enemy.position.z));
		Nation[] nations = ControlGame.ins.nations;
		Nation playerNation = nations[PlayerPrefs.GetInt("PlayerNation")], enemyNation = nations[PlayerPrefs.GetInt("EnemyNation")];
		Assert.NotEqual(playerNation, enemyNation);
		Assert.Equal(playerNation.tanks[PlayerPrefs.GetInt("PlayerTank")].name, TankOf("Player"));
		Assert.Equal(enemyNation.tanks[PlayerPrefs.GetInt("EnemyTank")].name, TankOf("Enemy"));
		Assert.Equal("tank", init.playerTank.name);
		// The enemy faces the player's yaw plus 180, wrapped to 0–360 and compared to three
		// decimals.
		Assert.Equal((player.rotation.eulerAngles.y + 180) % 360, enemy.rotation.eulerAngles.y, 3);
		Assert.Equal(Find("NationEnemyHolder").position.x, Find("sign_" + enemyNation.name + "(Clone)").position.x);
		Assert.Contains("SetTankParts", listener.heard);
		Assert.True(AdMob.bannerShown);
		// A single-player level shows the banner in lite at height 800 and sends nothing.
		Assert.Empty(Levels.Sent());
	}

	[Fact]
	public void Job07_TheClientDrawsNothingAndTakesTheHostsDraw()
	{
		LoadMatch("level_city", false);
		// A client draws no tank of its own until the host's draw arrives.
		Assert.Empty(Find("Player").Cast<Transform>());
		Levels.Receive("ReceiveStartPosition;5,1,-7");
		Levels.Receive("ReceiveSelectedTanks;1,0,0,1");
		Levels.Run(0.1f);
		// The host's start position is applied as given, height included.
		Assert.Equal((5f, 1f, -7f), (Find("Player").position.x, Find("Player").position.y, Find("Player").position.z));
		Assert.Equal(("IS-2", "Panzer IV"), (TankOf("Player"), TankOf("Enemy")));
		Assert.True(MultiController.instance.isReadyToBroadcast);
		// DelayCall keeps the player at x 5 through 1.9 seconds and has it at the origin by 2.1.
		MultiController.instance.StartCoroutine(MultiController.instance.DelayCall());
		Levels.Run(1.9f);
		Assert.Equal(5, Find("Player").position.x);
		Levels.Run(0.2f);
		Assert.Equal(0, Find("Player").position.magnitude);
	}

	[Fact]
	public void Job08_RoundLabelPlaysAtOnceOrForTheClientOnStartFadeIn()
	{
		Load("level_city");
		// Single player plays the round label at once; a client holds it until StartFadeIn is
		// posted.
		Assert.True(Find("RoundLabel").animation.IsPlaying("round_label"));
		LoadMatch("level_city", false);
		Assert.False(Find("RoundLabel").animation.IsPlaying("round_label"));
		NotificationCenter.DefaultCenter().PostNotification(MultiController.instance, "StartFadeIn");
		Assert.True(Find("RoundLabel").animation.IsPlaying("round_label"));
	}

	[Fact]
	public void Job09_PositionsAreStreamedBothWays()
	{
		LoadMatch("level_city", true);
		// The host's startup messages are cleared so Sent().Last() below is the streamed one.
		GPGMultiplayer.sent.Clear();
		float height = Find("Enemy").position.y;
		Levels.Receive("ReceiveOpponentPositionRotationTurretRot;3,4,90,45");
		Levels.Run(0.04f);
		Transform enemy = Find("Enemy");
		// The peer's x and z set the enemy's, but its height is kept; 90 and 45 become the hull
		// and turret yaw.
		Assert.Equal((3f, height, 4f), (enemy.position.x, enemy.position.y, enemy.position.z));
		Assert.Equal((90f, 45f), (enemy.rotation.eulerAngles.y, Find("EnemyTurret").rotation.eulerAngles.y));
		Transform player = Find("Player");
		Find("PlayerTurret").rotation = Quaternion.Euler(0, 30, 0);
		Levels.Run(0.02f);
		Assert.Equal("ReceiveOpponentPositionRotationTurretRot;" + player.position.x + "," + player.position.z + "," + player.rotation.eulerAngles.y + ",30", Levels.Sent().Last());
		// Position updates go out unreliably, unlike the setup messages.
		Assert.False(GPGMultiplayer.sent.Last().reliable);
		// Under a culture whose decimal separator is a comma, incoming "3.5" must still parse as
		// 3.5, and outgoing values must still use a point.
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		player.position = new Vector3(2.5f, player.position.y, -1.5f);
		Levels.Receive("ReceiveOpponentPositionRotationTurretRot;3.5,4.25,90,45");
		Levels.Run(0.02f);
		Assert.Equal((3.5f, 4.25f), (enemy.position.x, enemy.position.z));
		Assert.StartsWith("ReceiveOpponentPositionRotationTurretRot;2.5,-1.5,", Levels.Sent().Last());
	}

	[Fact]
	public void Job10_QueuedMessagesAreAllHandledInTheNextFrameInOrder()
	{
		LoadMatch("level_city", true);
		// Both messages are queued: the bar stays at 1 until the next run, which handles them in
		// order, so the last one, 40, wins.
		Levels.Receive("ReceiveNewLifeValue;60");
		Levels.Receive("ReceiveNewLifeValue;40");
		Assert.Equal(1f, Life("Enemy"));
		Levels.Run(0.02f);
		Assert.Equal(0.4f, Life("Enemy"));
	}

	[Fact]
	public void Job11_ReceivedShellsHitWhatIsNearAndGoAfterThreeSeconds()
	{
		LoadMatch("level_city", true);
		Listener listener = Listener.Listen("ShakeCamera");
		// Payloads are x,y,z; both kinds of impact come from the peer and so are credited to
		// "enemy".
		MultiController.instance.ReceiveImpact("-8,0,0.5");
		MultiController.instance.ReceiveImpactNoCrater("20,0,0");
		Levels.Run(0.02f);
		Transform shell = Find("impact(Clone)");
		Assert.Equal(("enemy", -8f, 0.5f), (shell.GetComponent<Impact>().shooter, shell.position.x, shell.position.z));
		Assert.Equal("enemy", Get<Impact>("impact_nocrater(Clone)").shooter);
		Assert.Equal(new[] { "ShakeCamera", "ShakeCamera" }, listener.heard);
		// The truck near the crater shell is swapped to its destroyed mesh and pushed toward
		// negative z.
		Assert.Equal("truck_destroyed", Get<MeshFilter>("truck_body").mesh.name);
		Assert.True(Get<Rigidbody>("truck_body").velocity.z < 0);
		Levels.Run(3);
		Assert.Null(GameObject.Find("impact(Clone)"));
		// Assert.False on the kept reference checks that Unity reports it destroyed, not just that
		// it was renamed or moved.
		Assert.False(shell);
	}

	[Fact]
	public void Job12_AnExplodingBarrelHurtsBothTanksAndCostsAPoint()
	{
		Load("level_city");
		Vector3 barrel = Find("Barrel").position;
		Find("Player").position = barrel + new Vector3(1, 0, 0);
		Find("Enemy").position = barrel + new Vector3(0, 0, 2);
		// Power 0 keeps the shell itself from hurting anything, so the expected 0.85 and 0.9 come
		// from the barrel alone. The player is 1 unit away and the enemy 2. The expected points
		// are one below 5.
		Shell(barrel, "player").power = 0;
		Levels.Run(0.02f);
		Assert.Equal((0.85f, 0.9f), (Life("Player"), Life("Enemy")));
		Assert.Equal(5 - 1, ControlGame.ins.points);
	}

	[Fact]
	public void Job13_ShellsTakeLifeByDistanceAndTheEnemysLossScores()
	{
		Load("level_city");
		Listener listener = Listener.Listen("EnemyFlee");
		// The enemy is 1 unit from one shell and the player 2 from the other; the test expects 0.7
		// and 0.8. Only the enemy's loss moves the points, to 15, and it makes the enemy flee.
		Shell(Find("Enemy").position + new Vector3(1, 0, 0), "player");
		Shell(Find("Player").position + new Vector3(0, 0, 2), "enemy");
		Levels.Run(0.02f);
		Assert.Equal((0.7f, 0.8f), (Life("Enemy"), Life("Player")));
		Assert.Equal(15, ControlGame.ins.points);
		Assert.Equal(new[] { "EnemyFlee" }, listener.heard);
	}

	[Fact]
	public void Job14_GameOverStoresTheWinAndMovesTheCamera()
	{
		Load("level_city");
		Transform camera = Find("CameraHolder");
		Vector3 start = camera.position;
		// Enemy life 0 stores PlayerWin and moves the camera more than halfway toward the enemy
		// within a second. Player life 0 stores EnemyWin and leaves the camera at the start
		// position measured on the first load.
		NotificationCenter.DefaultCenter().PostNotification(ControlGame.ins, "SetEnemyLife", "0");
		Levels.Run(1);
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerWin"));
		Assert.True((camera.position - Find("Enemy").position).magnitude < (start - Find("Enemy").position).magnitude / 2);
		Assert.InRange(camera.rotation.eulerAngles.y, 45, 55);
		Load("level_city");
		camera = Find("CameraHolder");
		NotificationCenter.DefaultCenter().PostNotification(ControlGame.ins, "SetPlayerLife", "0");
		Levels.Run(1);
		Assert.Equal(1, PlayerPrefs.GetInt("EnemyWin"));
		Assert.Equal(0, (start - camera.position).magnitude, 3);
		Assert.InRange(camera.rotation.eulerAngles.y, 45, 55);
	}

	[Fact]
	public void Job15_AGoneOpponentEndsTheMatchAndTheMenuComesBack()
	{
		// The flag is set by hand so the test can see the disconnect clear it along with
		// multiplayer mode.
		LoadMatch("level_city", true);
		MultiController.instance.isReadyToBroadcast = true;
		GPGMultiplayerManager.onPeerDisconnectedEvent("p_2");
		Assert.False(MultiController.isMultiplayerMode || MultiController.instance.isReadyToBroadcast);
		// The menu returns between 1.9 and 2.1 seconds after the disconnect.
		Levels.Run(1.9f);
		Assert.Equal("level_city", Application.loadedLevelName);
		Levels.Run(0.2f);
		Assert.Equal("main_menu", Application.loadedLevelName);
	}

	[Fact]
	public void Job16_ATankCollisionIsPosted()
	{
		Load("level_city");
		Listener listener = Listener.Listen("TankCollided");
		// Collision is built by hand and delivered with SendMessage, so no physics step is
		// involved.
		GameObject.Find("Player").SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.Find("Barrel") });
		Assert.Equal(new[] { "TankCollided" }, listener.heard);
	}

	[Fact]
	public void Job17_GuiElementsAnchorToTheGuiCamerasView()
	{
		Load("level_city");
		// GUICamera at (0, 0, -10), orthographic size 5, 1280 x 800: the view is 16 x 10.
		Transform panel = Find("PointsPanel"), bar = Find("TopBar"), joystick = Find("Joystick");
		// Against the 16 × 10 view, the panel sits 1.5 in from the left edge at x −8 and 0.5 down
		// from the top edge at y 5.
		Assert.Equal((-8 + 1.5f, 5 - 0.5f, 30f), (panel.position.x, panel.position.y, panel.position.z));
		Assert.Equal((0f, 4.75f, 8f), (bar.position.x, bar.position.y, bar.localScale.x));
		Assert.Equal(0.125f, joystick.position.x, 4);
		Assert.Equal(0.2f, joystick.position.y, 4);
	}

	[Fact]
	public void Job18_FollowTakesTheTargetsPositionAndForward()
	{
		Load("level_city");
		// A yaw of 90 makes the expected forward clearly differ from the default one.
		Find("Player").position = new Vector3(3, 1, 4);
		Find("Player").rotation = Quaternion.Euler(0, 90, 0);
		Levels.Run(0.02f);
		Transform marker = Find("PlayerMarker");
		Assert.Equal((3f, 1f, 4f), (marker.position.x, marker.position.y, marker.position.z));
		Assert.Equal(90, marker.rotation.eulerAngles.y, 3);
	}

	[Fact]
	public void Job19_SnowFallsOnAboutHalfOfTheLoads()
	{
		int snowing = 0;
		// With seed 7 the count repeats; the range 10 to 30 out of 40 loads means about half.
		for (int i = 0; i < 40; i++)
		{
			Load("level_frontline_winter");
			if (Find("Snow").particleSystem.isPlaying)
				snowing++;
		}
		Assert.InRange(snowing, 10, 30);
	}

	[Fact]
	public void Rules_DispatchDropsReceiversOutsideTheListAndPayloadPastASecondSemicolon()
	{
		LoadMatch("level_city", true);
		// "playerDisconnected" is not on the receiver list, so the match survives 2.5 seconds,
		// past the 2 seconds of Job15. A message with no payload is dropped too.
		Levels.Receive("playerDisconnected;gpgs");
		Levels.Receive("ReceiveSelectedScene");
		Levels.Run(2.5f);
		Assert.True(MultiController.isMultiplayerMode);
		Assert.Equal("level_city", Application.loadedLevelName);
		// Only the text between the first and second semicolons is used, so level_frontline loads.
		Levels.Receive("ReceiveSelectedScene;level_frontline;level_city");
		Levels.Run(0.02f);
		Assert.Equal("level_frontline", Application.loadedLevelName);
	}

	[Fact]
	public void Rules_TheClientWaitsForTheSceneAndInvitationsOffTheMenuAreIgnored()
	{
		Load("main_menu");
		GPGMultiplayerManager.onPeerConnectedEvent("p_2");
		// The peer's 1000 exceeds this side's time, so this side stays client on the menu, having
		// sent only its start number, until the scene message arrives.
		Levels.Receive("ReceiveStartNum;1000");
		Levels.Run(0.02f);
		Assert.False(MultiController.isHost);
		Assert.Equal("main_menu", Application.loadedLevelName);
		Assert.Single(Levels.Sent());
		Levels.Receive("ReceiveSelectedScene;level_city");
		Levels.Run(0.02f);
		Assert.Equal("level_city", Application.loadedLevelName);
		// Off the menu, an invitation joins no room.
		GPGMultiplayerManager.onInvitationReceivedEvent("invitation_2");
		Assert.Null(GPGMultiplayer.room);
	}

	[Fact]
	public void Rules_DamageSkipsOwnAndFarShellsFleesAboveTenAndStopsAtZero()
	{
		Load("level_city");
		Listener listener = Listener.Listen("EnemyFlee");
		Vector3 enemy = Find("Enemy").position;
		// The first shell is the enemy's own, and the second is 5 units away; both are skipped.
		// The shell 3 units away brings life to 0.9, a loss not above ten, so there is no flee.
		Shell(enemy, "enemy");
		Shell(enemy + new Vector3(5, 0, 0), "player");
		Shell(enemy + new Vector3(0, 0, 3), "player");
		Levels.Run(0.02f);
		Assert.Equal(0.9f, Life("Enemy"));
		Assert.Empty(listener.heard);
		// Three shells at distance 0 push life past zero; it stops at 0, and the player's win is
		// stored.
		for (int i = 0; i < 3; i++)
			Shell(enemy, "player");
		Levels.Run(0.02f);
		Assert.Equal(0, Life("Enemy"));
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerWin"));
	}

	[Fact]
	public void Rules_FragClonesArePassedOverByImpactsAndCollisions()
	{
		Load("level_city");
		Listener listener = Listener.Listen("TankCollided");
		GameObject prefab = Engine.Prefab("frag");
		// The prefab gets a Collider and a Rigidbody, so only the frag check can be what leaves
		// the clone still.
		prefab.AddComponent<Collider>();
		prefab.AddComponent<Rigidbody>();
		Vector3 barrel = Find("Barrel").position;
		GameObject frag = (GameObject)Object.Instantiate(prefab, barrel + new Vector3(0.5f, 0, 0), Quaternion.identity);
		Shell(barrel, "player");
		Levels.Run(0.02f);
		Assert.Equal(0, frag.rigidbody.velocity.magnitude);
		Assert.True(Get<Rigidbody>("Barrel").velocity.magnitude > 0);
		GameObject.Find("Player").SendMessage("OnCollisionEnter", new Collision { gameObject = frag });
		Assert.Empty(listener.heard);
	}

	[Fact]
	public void Rules_NoBannerOutsideTheLiteEditionOrOnAScreenOf700()
	{
		Screen.height = 700;
		Load("level_city");
		Assert.False(AdMob.bannerShown);
		Screen.height = 800;
		Settings.isLite = false;
		Load("level_city");
		Assert.False(AdMob.bannerShown);
	}

	[Fact]
	public void Rules_TheWinterLevelUsesWinterPrefabs()
	{
		Load("level_frontline_winter");
		Assert.All(new[] { TankOf("Player"), TankOf("Enemy") }, tank => Assert.EndsWith(" winter", tank));
	}

	[Fact]
	public void Rules_ALaterRoundReusesTheStoredDrawAndTellsTheClientReliably()
	{
		// With a stored win and stored indexes, the host reuses the earlier draw. The PlayerNation
		// index is unset and reads as 0.
		PlayerPrefs.SetInt("PlayerWin", 1);
		PlayerPrefs.SetInt("EnemyNation", 1);
		PlayerPrefs.SetInt("PlayerTank", 1);
		PlayerPrefs.SetInt("EnemyTank", 1);
		LoadMatch("level_city", true);
		Assert.Equal(("IS-2", "Tiger"), (TankOf("Player"), TankOf("Enemy")));
		Vector3 enemy = Find("Enemy").position;
		// The client's start position is the host's Enemy position.
		Assert.Equal(new[] { "ReceiveStartPosition;" + enemy.x + "," + enemy.y + "," + enemy.z, "ReceiveSelectedTanks;0,1,1,1" }, Levels.Sent());
		Assert.All(GPGMultiplayer.sent, m => Assert.True(m.reliable));
	}

	[Fact]
	public void Rules_InAMatchTheEnemysLifeComesFromThePeerAndThePlayersGoesToIt()
	{
		LoadMatch("level_city", true);
		GPGMultiplayer.sent.Clear();
		// In a match the player's shell leaves the enemy's bar at 1; only the peer's
		// ReceiveNewLifeValue sets it. The player's own loss is sent reliably as a whole number:
		// 0.8 becomes 80.
		Shell(Find("Enemy").position, "player");
		Shell(Find("Player").position + new Vector3(0, 0, 2), "enemy");
		Levels.Run(0.02f);
		Assert.Equal((1f, 0.8f), (Life("Enemy"), Life("Player")));
		Assert.Equal("ReceiveNewLifeValue;80", Levels.Sent().Single());
		Assert.True(GPGMultiplayer.sent.Single().reliable);
		Levels.Receive("ReceiveNewLifeValue;40");
		Levels.Run(0.02f);
		Assert.Equal(0.4f, Life("Enemy"));
	}
}
