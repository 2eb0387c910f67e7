/*
 * Keeps one persistent controller that runs a two-player realtime match over Play Games: it signs
 * in, elects a host when a peer connects, and exchanges "receiver;payload" text messages with the
 * opponent. Outgoing messages go through MessageToGPGS. MessageFromGPGS queues incoming ones, and
 * Update drains the queue by calling the named Receive method through SendMessage. The host picks
 * the level and sends it. Once tank choices or an opponent pose arrive, isReadyToBroadcast turns
 * on and every frame sends the local tank's pose, which the peer applies to its enemy tank. Other
 * scripts react through NotificationCenter posts such as StartFadeOut and StartFadeIn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

[Serializable]
public class MultiController : MonoBehaviour
{
	[NonSerialized]
	public static MultiController instance;
	[NonSerialized]
	public static bool isMultiplayerMode;
	[NonSerialized]
	public static bool isHost;
	[NonSerialized]
	public static bool isFakeMulti;
	[NonSerialized]
	public static bool isSearching;
	public ControlEnemy controlEnemy;
	public ControlTank controlTank;
	public bool isReadyToBroadcast;
	public bool showRating;
	public string enemyId;
	/// <summary>
	/// Raw "receiver;payload" strings queued by MessageFromGPGS and all handled, in order, in the
	/// next Update.
	/// </summary>
	private List<string> incomingGpgMessages;
	/// <summary>
	/// Only these method names can be invoked by incoming messages; Update drops anything else.
	/// </summary>
	private static readonly HashSet<string> gpgMessageReceivers = new HashSet<string>
	{
		"ReceiveStartNum",
		"ReceiveSelectedScene",
		"ReceiveSelectedTanks",
		"ReceiveStartPosition",
		"ReceiveOpponentPositionRotationTurretRot",
		"ReceiveImpact",
		"ReceiveImpactNoCrater",
		"ReceiveNewLifeValue"
	};

	public MultiController()
	{
		incomingGpgMessages = new List<string>();
	}

	public virtual void Awake()
	{
		// A second copy, such as one in a reloaded scene, destroys itself so the static instance
		// keeps the first, which survives scene loads.
		if (instance)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			instance = this;
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
	}

	public virtual void Start()
	{
		print("auth gpgs");
		PlayGameServices.enableDebugLog(false);
		// Authenticates only when not already signed in.
		if (!PlayGameServices.isSignedIn())
		{
			PlayGameServices.authenticate();
		}
	}

	public virtual IEnumerator DelayCall()
	{
		// After two seconds, puts Player at the origin by reusing the start-position parser.
		yield return new WaitForSeconds(2);
		instance.ReceiveStartPosition("0,0,0");
	}

	public virtual void OnDisable()
	{
	}

	public virtual void playerConnectedFromGPGS(string participantId)
	{
		print("multicontroller reached");
		// This id is the recipient of every MessageToGPGS call.
		enemyId = participantId;
		print("my id: " + GPGMultiplayer.getCurrentPlayerParticipantId() + "  enemy id: " + enemyId);
		playerConnected(GPGMultiplayer.getCurrentPlayerParticipantId());
	}

	public virtual void playerDisconnectedFromGPGS(string response)
	{
		print("dc happened: " + response);
		playerDisconnected("gpgs");
	}

	/// <summary>
	/// Ends the match, then goes back to the menu.
	/// </summary>
	public virtual void playerDisconnected(string playerId)
	{
		print("player disconnected: " + playerId);
		// Clearing both flags stops Update's pose broadcast and makes incoming pose messages be
		// ignored; the menu fade follows two seconds later.
		isReadyToBroadcast = false;
		isMultiplayerMode = false;
		StartCoroutine(QuitToMenu());
	}

	public virtual void MessageFromGPGS(string response)
	{
		// Only queued here; the handler runs in the next Update, in arrival order.
		incomingGpgMessages.Add(response);
	}

	public virtual void MessageToGPGS(string recFunct, string mess)
	{
		// Defaults to unreliable delivery, as used for the per-frame pose.
		MessageToGPGS(recFunct, mess, false);
	}

	public virtual void MessageToGPGS(string recFunct, string mess, bool isReliable)
	{
		// For example, ("ReceiveImpact", "1.5,0,2") becomes "ReceiveImpact;1.5,0,2", sent UTF-8
		// encoded to enemyId. A ';' inside the payload cuts it short on the receiving side,
		// because Update passes on only the second field.
		string message = recFunct + ";" + mess;
		if (isReliable)
			GPGMultiplayer.sendReliableRealtimeMessage(enemyId, System.Text.Encoding.UTF8.GetBytes(message));
		else
			GPGMultiplayer.sendUnreliableRealtimeMessage(enemyId, System.Text.Encoding.UTF8.GetBytes(message));
	}

	public virtual void LoadSearchingMenu()
	{
	}

	public virtual IEnumerator UnloadSearchingMenu()
	{
		// Slides the searching group out and waits ControlMainMenu's interval between groups. It
		// then brings in the multiplayer buttons if they are found and leaves the room.
		FunctionButtonGroup buttonGroup = (FunctionButtonGroup)GameObject.Find("MultiSearching").GetComponent(typeof(FunctionButtonGroup));
		FunctionButtonGroup buttonGroupToLoad = (FunctionButtonGroup)GameObject.Find("MultiplayerButtons").GetComponent(typeof(FunctionButtonGroup));
		StartCoroutine_Auto(buttonGroup.UnloadButtonGroupToRight());
		float intervalBetweenButtonGroups = ((ControlMainMenu)GameObject.Find("Controller").GetComponent(typeof(ControlMainMenu))).intervalBetweenButtonGroups;
		yield return new WaitForSeconds(intervalBetweenButtonGroups);
		if (buttonGroupToLoad)
		{
			StartCoroutine_Auto(buttonGroupToLoad.LoadButtonGroupFromLeft());
		}
		GPGMultiplayer.leaveRoom();
	}

	public virtual void matchmakerFoundMatch(int count)
	{
		Debug.Log("matchmakerFoundMatch with expected player count: " + count);
		// Passes an empty id, which playerConnected only prints.
		playerConnected(string.Empty);
	}

	public virtual void playerConnected(string playerId)
	{
		print("player connected: " + playerId);
		NotificationCenter.DefaultCenter().PostNotification(this, "ChangeSearchingLabel");
		isSearching = false;
		isMultiplayerMode = true;
		print("sorsolás");
		// Sends this side's clock reliably; ReceiveStartNum on each peer compares the other's
		// number with its own clock to choose the host.
		MessageToGPGS("ReceiveStartNum", Time.time.ToString(CultureInfo.InvariantCulture), true);
	}

	public virtual IEnumerator QuitToMenu()
	{
		yield return new WaitForSeconds(2);
		NotificationCenter.DefaultCenter().PostNotification(this, "StartFadeOut", "main_menu");
	}

	public virtual void ReceiveStartNum(string str)
	{
		if (Settings.isLite)
			AdMob.destroyBanner();
		string currTimeStr = Time.time.ToString();
		// Example: the opponent sent 12.5 and the local clock reads 30.1. Since 12.5 >= 30.1 is
		// false, this side becomes host: it picks a scene, sends it reliably and fades to it.
		// Otherwise this side is client and waits for ReceiveSelectedScene.
		float time = Convert.ToSingle(str, CultureInfo.InvariantCulture);
		if (!(time >= Convert.ToSingle(currTimeStr)))
		{
			print("this is the host: " + currTimeStr);
			string[] scenes = new string[] { "level_city", "level_frontline", "level_frontline_winter" };
			// Integer Random.Range excludes the upper bound, so every scene can be drawn.
			string levelToLoad = scenes[UnityEngine.Random.Range(0, scenes.Length)];
			MessageToGPGS("ReceiveSelectedScene", levelToLoad, true);
			isHost = true;
			NotificationCenter.DefaultCenter().PostNotification(this, "StartFadeOut", levelToLoad);
		}
		else
		{
			print("this is the client: " + str);
			isHost = false;
		}
	}

	public virtual void ReceiveSelectedScene(string str)
	{
		// Client side: fades to the scene the host chose.
		NotificationCenter.DefaultCenter().PostNotification(this, "StartFadeOut", str);
	}

	public virtual void ReceiveSelectedTanks(string str)
	{
		print("tank: " + str);
		string[] tanks = str.Split(new char[] { ','});
		InitializeGame init = (InitializeGame)GameObject.Find("Controller").GetComponent(typeof(InitializeGame));
		// The payload holds four comma-separated integers. Fields 2 and 3 are passed first and
		// fields 0 and 1 last, so "1,2,3,4" calls SetTanks(3,4,1,2). After that the fade-in starts
		// and this side begins broadcasting its pose.
		init.SetTanks(Convert.ToInt32(tanks[2]), Convert.ToInt32(tanks[3]), Convert.ToInt32(tanks[0]), Convert.ToInt32(tanks[1]));
		NotificationCenter.DefaultCenter().PostNotification(this, "StartFadeIn");
		isReadyToBroadcast = true;
		print("broadcasting pos");
	}

	public virtual void ReceiveStartPosition(string str)
	{
		print(str);
		string[] startPos = str.Split(new char[] { ','});
		// The payload is "x,y,z" in invariant-culture numbers and is applied to the object named
		// Player.
		float x = float.Parse(startPos[0], CultureInfo.InvariantCulture);
		float y = float.Parse(startPos[1], CultureInfo.InvariantCulture);
		float z = float.Parse(startPos[2], CultureInfo.InvariantCulture);
		Vector3 startPosition = new Vector3(x, y, z);
		GameObject.Find("Player").transform.position = startPosition;
	}

	public virtual void ReceiveOpponentPositionRotationTurretRot(string str)
	{
		if (isMultiplayerMode)
		{
			// Receiving the opponent's pose also starts this side's own broadcast.
			isReadyToBroadcast = true;
			string[] positionArr = str.Split(new char[] { ','});
			float posX = float.Parse(positionArr[0], CultureInfo.InvariantCulture);
			// The payload is "x,z,bodyYaw,turretYaw" as built in Update, for example "10,4,90,45".
			// The enemy keeps its own height and its x and z tilt; only its ground-plane position
			// and the yaw of body and turret are replaced.
			Vector3 pos = new Vector3(posX, ControlEnemy.instance.enemy.position.y, float.Parse(positionArr[1], CultureInfo.InvariantCulture));
			float rotY = float.Parse(positionArr[2], CultureInfo.InvariantCulture);
			float turretRotY = float.Parse(positionArr[3], CultureInfo.InvariantCulture);
			ControlEnemy.instance.enemy.position = pos;
			Vector3 enemyEuler = new Vector3(ControlEnemy.instance.enemy.rotation.eulerAngles.x, rotY, ControlEnemy.instance.enemy.rotation.eulerAngles.z);
			Quaternion enemyRotation = ControlEnemy.instance.enemy.rotation;
			enemyRotation.eulerAngles = enemyEuler;
			ControlEnemy.instance.enemy.rotation = enemyRotation;
			Vector3 turretEuler = new Vector3(ControlEnemy.instance.turret.rotation.eulerAngles.x, turretRotY, ControlEnemy.instance.turret.rotation.eulerAngles.z);
			Quaternion turretRotation = ControlEnemy.instance.turret.rotation;
			turretRotation.eulerAngles = turretEuler;
			ControlEnemy.instance.turret.rotation = turretRotation;
		}
	}

	public virtual void ReceiveImpact(string str)
	{
		string[] positionArr = str.Split(new char[] { ','});
		Vector3 impactPos = new Vector3(float.Parse(positionArr[0], CultureInfo.InvariantCulture), float.Parse(positionArr[1], CultureInfo.InvariantCulture), float.Parse(positionArr[2], CultureInfo.InvariantCulture));
		// The payload is "x,y,z". Integer Random.Range gives a yaw of 0 to 359 degrees, and the
		// impact is tagged as fired by the enemy.
		Transform impact = (Transform)Instantiate(ControlTank.instance.impactObject, impactPos, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));
		((Impact)impact.GetComponent(typeof(Impact))).shooter = "enemy";
	}

	public virtual void ReceiveImpactNoCrater(string str)
	{
		string[] positionArr = str.Split(new char[] { ','});
		Vector3 impactPos = new Vector3(float.Parse(positionArr[0], CultureInfo.InvariantCulture), float.Parse(positionArr[1], CultureInfo.InvariantCulture), float.Parse(positionArr[2], CultureInfo.InvariantCulture));
		// Same as ReceiveImpact but spawns the no-crater prefab.
		Transform impact = (Transform)Instantiate(ControlTank.instance.impactObjectNoCrater, impactPos, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));
		((Impact)impact.GetComponent(typeof(Impact))).shooter = "enemy";
	}

	public virtual void ReceiveNewLifeValue(string str)
	{
		float value = float.Parse(str, CultureInfo.InvariantCulture);
		print("enemylife set: " + value);
		// Parsed with the invariant culture but reposted as a string in the current culture.
		NotificationCenter.DefaultCenter().PostNotification(this, "SetEnemyLife", value.ToString());
	}

	public virtual void Update()
	{
		if (isReadyToBroadcast)
		{
			// While enabled, sends the local tank's "x,z,bodyYaw,turretYaw" unreliably every
			// frame, which ReceiveOpponentPositionRotationTurretRot unpacks on the peer.
			string pos = ControlTank.instance.player.position.x.ToString(CultureInfo.InvariantCulture) + "," + ControlTank.instance.player.position.z.ToString(CultureInfo.InvariantCulture);
			pos = pos + "," + ControlTank.instance.player.rotation.eulerAngles.y.ToString(CultureInfo.InvariantCulture);
			pos = pos + "," + ControlTank.instance.turret.rotation.eulerAngles.y.ToString(CultureInfo.InvariantCulture);
			instance.MessageToGPGS("ReceiveOpponentPositionRotationTurretRot", pos);
		}
		while (incomingGpgMessages.Count > 0)
		{
			// Drains the whole queue each frame. A message is dispatched only if it contains a ';'
			// and names a listed receiver, and only the text between the first and second ';' is
			// passed on.
			string[] incomingStrArray = incomingGpgMessages[0].Split(new char[] { ';' });
			if (incomingStrArray.Length > 1 && gpgMessageReceivers.Contains(incomingStrArray[0]))
			{
				SendMessage(incomingStrArray[0], incomingStrArray[1]);
			}
			incomingGpgMessages.RemoveAt(0);
		}
	}

	public virtual void Main()
	{
	}
}
