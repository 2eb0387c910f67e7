using System;
using UnityEngine;

/// <summary>
/// The level's game controller: the nations to draw from, the player's points, and the end of the
/// round when a tank dies.
/// </summary>
[Serializable]
public class ControlGame : MonoBehaviour
{
	[NonSerialized]
	public static ControlGame ins;
	public Nation[] nations;
	public int points;

	public virtual void Awake()
	{
		ins = this;
	}

	public virtual void Start()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "EnemyDeath");
		NotificationCenter.DefaultCenter().AddObserver(this, "PlayerDeath");
	}

	/// <summary>
	/// The win is stored where InitializeGame.isFirstRound reads it.
	/// </summary>
	public virtual void EnemyDeath()
	{
		PlayerPrefs.SetInt("PlayerWin", PlayerPrefs.GetInt("PlayerWin") + 1);
		NotificationCenter.DefaultCenter().PostNotification(this, "GameOverWin");
	}

	public virtual void PlayerDeath()
	{
		PlayerPrefs.SetInt("EnemyWin", PlayerPrefs.GetInt("EnemyWin") + 1);
		NotificationCenter.DefaultCenter().PostNotification(this, "GameOverLose");
	}
}
