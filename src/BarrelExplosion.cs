using System;
using UnityEngine;

[Serializable]
public class BarrelExplosion : MonoBehaviour
{
	public float power;

	/// <summary>
	/// Sent by an Impact that hits the barrel; both tanks then take the blast from its position.
	/// </summary>
	public virtual void ObjectHit()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "BarrelExplosionEvent");
	}
}
