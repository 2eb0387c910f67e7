/*
 * Serializable data containers: a nation with a name, a sign and its tanks, and a tank holding its
 * normal, winter and destroyed prefabs.
 */
using System;
using UnityEngine;

[Serializable]
public class Nation
{
	public string name;
	public Transform guiSign;
	public Tank[] tanks;

	public Nation()
	{
	}
}

[Serializable]
public class Tank
{
	public string name;
	public Transform prefabTank;
	public Transform prefabTankWinter;
	public Transform prefabTurretDestroyed;
	public Transform prefabBodyDestroyed;

	public Tank()
	{
	}
}
