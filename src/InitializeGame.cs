/*
 * Sets up a round on the host or in single-player. It picks start points, then nations, then
 * tanks, in that order, because DrawTanks reads the nation indices that DrawNations stores.
 * Choices persist in PlayerPrefs and are drawn at random only in the first round, when both win
 * counts are zero. Later rounds reuse the stored values. In multiplayer the host sends the enemy
 * position and tank choices as text messages, and non-host clients skip the whole setup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class InitializeGame : MonoBehaviour {
	public Transform playerTank;
	public Transform enemyTank;
	public Transform startPoints;
	public Transform player;
	public Transform enemy;
	public Transform selectedPoint;

	// Use this for initialization
	public void Start () {
		// The banner is requested only in the lite build on screens taller than 700 pixels.
		if(Settings.isLite && Screen.height>700)
		AdMob.createBanner("ca-app-pub-0000000000000000/0000000000","ca-app-pub-0000000000000000/1111111111",AdMobBanner.BANNER,AdMobLocation.TOP_CENTER);
		if(!MultiController.isMultiplayerMode || MultiController.isHost){
			DrawStartPositions();
			DrawNations();
			DrawTanks();
		}
	}

	public void DrawStartPositions(){
		// Collects the direct children of startPoints as the candidate spawn points.
		List<Transform> l = new List<Transform>();
		foreach(Transform t in startPoints){
			l.Add(t);
		}
		// A point assigned in the inspector is kept. Otherwise one child is chosen at random.
		if(!selectedPoint)
			selectedPoint=l[UnityEngine.Random.Range(0,l.Count)];
		Transform enemySelectedPoint = null;
		float maxDistance = 0;
		// The enemy gets the child farthest from the player's point. Because the comparison is
		// strict, ties keep the first one found. Example: distances 0, 5, 12, 12 select the third
		// child.
		foreach(Transform t in l){
			if((t.position - selectedPoint.position).magnitude <= maxDistance)
				continue;
			maxDistance = (t.position - selectedPoint.position).magnitude;
			enemySelectedPoint = t;
		}
		MonoBehaviour.print("drawpositions: "+selectedPoint+" "+enemySelectedPoint);
		// Only x and z are copied, so each tank keeps its own height above the ground.
		Vector3 playerPosition = player.position;
		playerPosition.x = selectedPoint.position.x;
		playerPosition.z = selectedPoint.position.z;
		player.position = playerPosition;
		Vector3 enemyPosition = enemy.position;
		enemyPosition.x = enemySelectedPoint.position.x;
		enemyPosition.z = enemySelectedPoint.position.z;
		enemy.position = enemyPosition;
		player.rotation = Quaternion.identity;
		// Coordinates are formatted with the invariant culture so the decimal separator is always
		// "." and never clashes with the "," between values.
		string str = enemy.position.x.ToString(CultureInfo.InvariantCulture)+","+enemy.position.y.ToString(CultureInfo.InvariantCulture)+","+enemy.position.z.ToString(CultureInfo.InvariantCulture);
		if(MultiController.isMultiplayerMode)
			MultiController.instance.MessageToGPGS("ReceiveStartPosition",str, true);
	}

	public bool isFirstRound(){
		// PlayerPrefs.GetInt returns 0 for missing keys, so a fresh install also counts as a first
		// round.
		if((PlayerPrefs.GetInt("PlayerWin") + PlayerPrefs.GetInt("EnemyWin"))==0){
			MonoBehaviour.print("first round!!!");
			return true;
		}
		else
			return false;
	}

	public void DrawNations(){
		if(isFirstRound()){
			// Random.Range with int arguments excludes the upper bound, giving an index from 0 to
			// nations.Length - 1.
			PlayerPrefs.SetInt("PlayerNation", UnityEngine.Random.Range(0, ControlGame.ins.nations.Length));
			MonoBehaviour.print("playernationdraw: "+PlayerPrefs.GetInt("PlayerNation"));
			DrawEnemyNation();
		}
		// Each nation sign is spawned at its GUI holder, turned 180 degrees about Y.
		Instantiate(ControlGame.ins.nations[PlayerPrefs.GetInt("PlayerNation")].guiSign, ControlGUI.ins.nationPlayerHolder.position, Quaternion.Euler(0, 180, 0));
		Instantiate(ControlGame.ins.nations[PlayerPrefs.GetInt("EnemyNation")].guiSign, ControlGUI.ins.nationEnemyHolder.position, Quaternion.Euler(0, 180, 0));
		MonoBehaviour.print("playernation: "+PlayerPrefs.GetInt("PlayerNation"));
	}
	
	/// <summary>
	/// Draws until the enemy nation differs from the player's. Each collision recurses through
	/// DrawEnemyNationAgain. Example: with three nations and player nation 1, a draw of 1 retries
	/// and a draw of 2 is stored.
	/// </summary>
	public void DrawEnemyNation(){
			int enemyNationDraw = UnityEngine.Random.Range(0, ControlGame.ins.nations.Length);
			if(enemyNationDraw == PlayerPrefs.GetInt("PlayerNation"))
				DrawEnemyNationAgain();
			else{
				PlayerPrefs.SetInt("EnemyNation", enemyNationDraw);
				MonoBehaviour.print("enemynation: "+PlayerPrefs.GetInt("EnemyNation"));
			}
	}

	public void DrawEnemyNationAgain(){
		DrawEnemyNation();
	}

	public void DrawTanks(){
			int playerNationIndex = PlayerPrefs.GetInt("PlayerNation");
			int enemyNationIndex = PlayerPrefs.GetInt("EnemyNation");
			// On later rounds these stored values are used as they are.
			int playerTankIndex = PlayerPrefs.GetInt("PlayerTank");
			int enemyTankIndex = PlayerPrefs.GetInt("EnemyTank");
			if(isFirstRound()){
				// Tank indices are drawn within each nation's own tanks array, so nations with
				// different tank counts stay in range.
				playerTankIndex = UnityEngine.Random.Range(0, ControlGame.ins.nations[playerNationIndex].tanks.Length);
				enemyTankIndex = UnityEngine.Random.Range(0, ControlGame.ins.nations[enemyNationIndex].tanks.Length);
				PlayerPrefs.SetInt("PlayerTank", playerTankIndex);
				PlayerPrefs.SetInt("EnemyTank", enemyTankIndex);
				MonoBehaviour.print("drawntanks: "+playerTankIndex+" "+enemyTankIndex);
			}
			MonoBehaviour.print("actualtanks: "+PlayerPrefs.GetInt("PlayerTank")+" "+PlayerPrefs.GetInt("EnemyTank"));

		SetTanks(playerNationIndex, PlayerPrefs.GetInt("PlayerTank"),enemyNationIndex,PlayerPrefs.GetInt("EnemyTank"));
		NotificationCenter.DefaultCenter().PostNotification(this,"SetTankParts");

		// Sends "playerNation,playerTank,enemyNation,enemyTank". In both branches the local values
		// match what was stored.
		if(MultiController.isMultiplayerMode)
				MultiController.instance.MessageToGPGS("ReceiveSelectedTanks", playerNationIndex+","+ playerTankIndex+
			                                       ","+ enemyNationIndex+","+ enemyTankIndex, true);
	}

	public void SetTanks(int playerNationIndex, int playerTankIndex, int enemyNationIndex, int enemyTankIndex){
		Transform playerT;
		Transform enemyT;
		// The winter scene uses each tank's winter prefab. Every other scene uses the regular one.
		if(Application.loadedLevelName=="level_frontline_winter"){
			MonoBehaviour.print("WINTER");
			playerT = ControlGame.ins.nations[playerNationIndex].tanks[playerTankIndex].prefabTankWinter;
			enemyT = ControlGame.ins.nations[enemyNationIndex].tanks[enemyTankIndex].prefabTankWinter;
		}
		else{
		playerT = ControlGame.ins.nations[playerNationIndex].tanks[playerTankIndex].prefabTank;
		enemyT = ControlGame.ins.nations[enemyNationIndex].tanks[enemyTankIndex].prefabTank;	
		}
		// The tank is spawned turned 180 degrees, parented under the player root and renamed
		// "tank". LookAt then turns the root, and the child turns with it, so the two tanks face
		// each other.
		playerTank = (Transform)Instantiate(playerT, player.position, Quaternion.Euler(0,180,0));
		playerTank.parent = player;
		playerTank.name = "tank";
		player.LookAt(enemy);
		enemyTank = (Transform)Instantiate(enemyT, enemy.position, Quaternion.Euler(0,180,0));
		enemyTank.parent = enemy;
		enemyTank.name = "tank";
		enemy.LookAt(player);
		NotificationCenter.DefaultCenter().PostNotification(this,"SetTankParts");
	}
	
	public void Update () {
	
	}
}
