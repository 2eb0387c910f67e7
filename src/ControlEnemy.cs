/*
 * Exposes the enemy's body and turret transforms through a static set in Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class ControlEnemy : MonoBehaviour
{
	[NonSerialized]
	public static ControlEnemy instance;
	public Transform enemy;
	public Transform turret;

	public virtual void Awake()
	{
		instance = this;
	}
}
