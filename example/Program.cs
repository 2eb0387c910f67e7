// The start: plays the menu, one round in single player and one match, with Levels doing the
// engine's part and answering as the other device, and prints what the objects show.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// Must precede every LoadLevel, which finds levels by name in Engine.levels.
		Levels.Register();

		Console.WriteLine("== 1. main_menu: sign-in, the buttons coming in");
		Application.LoadLevel("main_menu");
		// One frame: Start runs on every script of the new level.
		Levels.Run(0.02f);
		Console.WriteLine("signed in to Play Game Services: " + PlayGameServices.isSignedIn());
		// Three samples 0.1 s apart show each button's x and whether it plays its slide-in clip.
		for (int step = 0; step < 3; step++)
		{
			foreach (Transform button in ((FunctionButtonGroup)GameObject.Find("MultiplayerButtons").GetComponent(typeof(FunctionButtonGroup))).buttonOrder)
				Console.WriteLine("  " + Time.time.ToString("F2") + "s " + button.name + " x=" + button.position.x + " playing button_right_to_center: " + button.animation.IsPlaying("button_right_to_center"));
			Levels.Run(0.1f);
		}

		Console.WriteLine("== 2. One round in single player on level_city");
		Application.LoadLevel("level_city");
		Levels.Run(0.02f);
		Transform enemy = GameObject.Find("Enemy").transform;
		ShowTanks();
		Console.WriteLine("round label playing: " + GameObject.Find("RoundLabel").animation.IsPlaying("round_label"));
		// Each pass drops a player shell one unit to the enemy's +x and runs five frames, until
		// the enemy's life bar scale reaches 0.
		for (int shell = 1; GameObject.Find("EnemyLifeBar").transform.localScale.x > 0; shell++)
		{
			// Instantiate on a Transform returns the copy's Transform, so its Impact is reached
			// through GetComponent.
			Transform impact = (Transform)UnityEngine.Object.Instantiate(ControlTank.instance.impactObject, enemy.position + new Vector3(1, 0, 0), Quaternion.identity);
			((Impact)impact.GetComponent(typeof(Impact))).shooter = "player";
			Levels.Run(0.1f);
			Console.WriteLine("shell " + shell + " lands at " + impact.position + ": enemy life bar " + GameObject.Find("EnemyLifeBar").transform.localScale.x.ToString("F2") + ", points " + ControlGame.ins.points);
		}
		Transform cameraHolder = GameObject.Find("CameraHolder").transform;
		for (int second = 0; second < 3; second++)
		{
			Levels.Run(1);
			Console.WriteLine("game over, wins stored " + PlayerPrefs.GetInt("PlayerWin") + ": camera at " + cameraHolder.position + " turned " + cameraHolder.rotation.eulerAngles.y.ToString("F0") + " degrees");
		}

		Console.WriteLine("== 3. A match through Play Game Services, this program answering as the other device");
		Application.LoadLevel("main_menu");
		// 25 frames, so the menu's scripts have started before the invitation arrives.
		Levels.Run(0.5f);
		GPGMultiplayerManager.onInvitationReceivedEvent("invitation_1");
		Console.WriteLine("joined room: " + GPGMultiplayer.room);
		GPGMultiplayerManager.onPeerConnectedEvent("p_2");
		ShowSent();
		// Messages are text: a method name, a semicolon, then comma-separated values.
		Levels.Receive("ReceiveStartNum;0");
		Levels.Run(0.02f);
		Console.WriteLine("host: " + MultiController.isHost + ", level loaded: " + Application.loadedLevelName);
		Levels.Run(0.02f);
		ShowTanks();
		ShowSent();
		Levels.Receive("ReceiveOpponentPositionRotationTurretRot;3,4,90,45");
		Levels.Run(0.1f);
		Console.WriteLine("enemy at " + GameObject.Find("Enemy").transform.position + " body yaw " + ControlEnemy.instance.enemy.rotation.eulerAngles.y + ", turret yaw " + ControlEnemy.instance.turret.rotation.eulerAngles.y);
		ShowSent();
		Vector3 player = GameObject.Find("Player").transform.position;
		// An impact one unit to the player's +x, built in the same form.
		Levels.Receive("ReceiveImpact;" + (player.x + 1) + "," + player.y + "," + player.z);
		Levels.Run(0.1f);
		Console.WriteLine("player life bar " + GameObject.Find("PlayerLifeBar").transform.localScale.x.ToString("F2"));
		ShowSent();
		GPGMultiplayerManager.onPeerDisconnectedEvent("p_2");
		// Runs 125 frames after the peer leaves before checking the mode and level.
		Levels.Run(2.5f);
		Console.WriteLine("multiplayer: " + MultiController.isMultiplayerMode + ", level loaded: " + Application.loadedLevelName);
	}

	static void ShowTanks()
	{
		foreach (string side in new[] { "Player", "Enemy" })
		{
			Transform t = GameObject.Find(side).transform;
			// Enumerating a Transform gives its children, here whatever tank objects have been
			// placed under each side.
			foreach (Transform tank in t)
				Console.WriteLine(side + " at " + t.position + " facing " + t.rotation.eulerAngles.y.ToString("F0") + " degrees, tank " + ((MeshFilter)tank.GetComponent(typeof(MeshFilter))).mesh.name);
		}
		// Instantiated copies are named with "(Clone)", so the signs are found as, for example,
		// "sign_USSR(Clone)"; the nation indexes come from PlayerPrefs.
		Console.WriteLine("banner shown: " + AdMob.bannerShown + ", nation signs: " + GameObject.Find("sign_" + ControlGame.ins.nations[PlayerPrefs.GetInt("PlayerNation")].name + "(Clone)") + " and " + GameObject.Find("sign_" + ControlGame.ins.nations[PlayerPrefs.GetInt("EnemyNation")].name + "(Clone)"));
	}

	/// <summary>Prints the messages sent to the other device since the last call, the position stream counted.</summary>
	static void ShowSent()
	{
		int positions = 0;
		// Only messages starting with the position name are counted; all others print in send
		// order.
		foreach (string message in Levels.Sent())
			if (message.StartsWith("ReceiveOpponentPositionRotationTurretRot"))
				positions++;
			else
				Console.WriteLine("  sent: " + message);
		if (positions > 0)
			Console.WriteLine("  sent: " + positions + " x ReceiveOpponentPositionRotationTurretRot, the last " + Levels.Sent()[Levels.Sent().Count - 1]);
		// Clearing makes the next call show only messages sent since this one.
		GPGMultiplayer.sent.Clear();
	}
}
