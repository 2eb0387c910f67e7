/*
 * Posts TankCollided on each collision except with an object named "frag(Clone)", the default name
 * of an instantiated copy of an object named frag.
 */
using System;
using UnityEngine;

[Serializable]
public class TankCollision : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.name != "frag(Clone)")
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "TankCollided");
		}
	}

	public virtual void Main()
	{
	}
}
