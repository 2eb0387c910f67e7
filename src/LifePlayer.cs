/*
 * Tracks the player's health from impacts and barrel explosions. Each change goes through the
 * "SetPlayerLife" notification, which stores the value, updates the bar and posts "PlayerDeath" at
 * zero. In multiplayer every new value is also sent to the other device.
 */
using UnityEngine;
using System.Globalization;

public class LifePlayer : MonoBehaviour {
	private float life;
	public float maxLife;
	public Transform lifeBar;
	public float radius;

	// Use this for initialization
	public void Start () {
		NotificationCenter.DefaultCenter().AddObserver(this, "ImpactEvent");
		NotificationCenter.DefaultCenter().AddObserver(this, "BarrelExplosionEvent");
		NotificationCenter.DefaultCenter().AddObserver(this, "SetPlayerLife");
		life = maxLife;
	}
	
	// Update is called once per frame
	public void Update () {
	
	}

	public void BarrelExplosionEvent(Notification notification){
		BarrelExplosion b = (notification.sender as BarrelExplosion);
		//distance between explosion and player
		float distance = (b.transform.position - transform.position).magnitude;
		// The falloff matches the enemy's: full power at distance 0 and none at or beyond radius.
		// Example: radius 5, distance 4 and power 30 give 1/5 × 30 = 6.
		float power = (Mathf.Clamp(radius - distance, 0, radius) / radius)*b.power;
		//calculates new life
		float l = Mathf.Clamp(life-power,0,maxLife);
		// Every barrel explosion costs one point, even when the player is out of range and takes
		// no damage.
		ControlGame.ins.points--;
		//sends new life to function SetLife
		NotificationCenter.DefaultCenter().PostNotification(this, "SetPlayerLife",l.ToString());
	}
	public void ImpactEvent(Notification notification){
		Impact i = (notification.sender as Impact);
		// Shots fired by "player" are ignored, so the player's own impacts never hurt the player.
		if(i.shooter != "player"){
			//distance between shoot and player
			float distance = (i.transform.position - transform.position).magnitude;
			float power = (Mathf.Clamp(radius - distance, 0, radius) / radius)*i.power;
			//calculates new life
			float l = Mathf.Clamp(life-power,0,maxLife);
			//sends new life to function SetLife
			NotificationCenter.DefaultCenter().PostNotification(this, "SetPlayerLife",l.ToString());
		}
	}
	public void SetPlayerLife(Notification notification){
		// Life arrives as text in the current culture. Only the outgoing network copy is
		// reformatted with the invariant culture.
		float l = float.Parse((notification.data as string));
		life = l;
		if(MultiController.isMultiplayerMode){
			MonoBehaviour.print("newlife sent:"+l);
			// The invariant culture keeps "." as the decimal separator, so the receiver can parse
			// the value regardless of device locale.
			MultiController.instance.MessageToGPGS("ReceiveNewLifeValue", l.ToString(CultureInfo.InvariantCulture), true);
		}
		float procent = l/maxLife;
		Vector3 scale = lifeBar.localScale;
		scale.x = procent;
		lifeBar.localScale = scale;
		if(life <= 0)
			NotificationCenter.DefaultCenter().PostNotification(this, "PlayerDeath");
	}
}
