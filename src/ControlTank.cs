/*
 * Holds the player's body, turret and two impact prefabs, reachable through the static instance
 * set in Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class ControlTank : MonoBehaviour
{
	[NonSerialized]
	public static ControlTank instance;
	public Transform player;
	public Transform turret;
	public Transform impactObject;
	public Transform impactObjectNoCrater;

	public virtual void Awake()
	{
		instance = this;
	}
}
