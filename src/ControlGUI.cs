/*
 * Keeps the two nation sign holders, reachable through the static ins set in Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class ControlGUI : MonoBehaviour
{
	[NonSerialized]
	public static ControlGUI ins;
	public Transform nationPlayerHolder;
	public Transform nationEnemyHolder;

	public virtual void Awake()
	{
		ins = this;
	}
}
