/*
 * Tracks the enemy's health. Every change goes through the "SetEnemyLife" notification, which
 * stores the value, awards points, scales the bar and posts "EnemyDeath" at zero. In single-player
 * the component computes damage itself from impacts and barrel explosions. In multiplayer it
 * observes only "SetEnemyLife".
 */
using UnityEngine;

public class LifeEnemy : MonoBehaviour {
	private float life;
	public float maxLife;
	public Transform lifeBar;
	public float radius;

	// Use this for initialization
	public void Start () {
		if(!MultiController.isMultiplayerMode){
			NotificationCenter.DefaultCenter().AddObserver(this, "ImpactEvent");
			NotificationCenter.DefaultCenter().AddObserver(this, "BarrelExplosionEvent");
		}
		NotificationCenter.DefaultCenter().AddObserver(this, "SetEnemyLife");
		life= maxLife;
	}
	
	// Update is called once per frame
	public void Update () {
	
	}

	public void BarrelExplosionEvent(Notification notification){
		BarrelExplosion b = (notification.sender as BarrelExplosion);
		//distance between explosion and enemy
		float distance = (b.transform.position - transform.position).magnitude;
		// Damage falls off linearly with distance and is 0 at or beyond radius. Example: radius 4,
		// distance 1 and power 20 give 3/4 × 20 = 15.
		float power = (Mathf.Clamp(radius - distance, 0, radius) / radius)*b.power;
		//calculates new life
		float l = Mathf.Clamp(life-power,0,maxLife);
		//sends new life to function SetLife
		NotificationCenter.DefaultCenter().PostNotification(this, "SetEnemyLife",l.ToString());
	}
	public void ImpactEvent(Notification notification){
		Impact i = (notification.sender as Impact);
		// Shots fired by "enemy" are ignored, so the enemy never damages itself.
		if(i.shooter != "enemy"){
			//distance between shoot and enemy
			float distance = (i.transform.position - transform.position).magnitude;

			float power = (Mathf.Clamp(radius - distance, 0, radius) / radius)*i.power;
			// A hit worth more than 10 life also makes the enemy flee.
			if(power > 10){
				MonoBehaviour.print("flee");
				NotificationCenter.DefaultCenter().PostNotification(this, "EnemyFlee");
			}
			//calculates new life
			float l = Mathf.Clamp(life-power,0,maxLife);

			//sends new life to function SetLife
			NotificationCenter.DefaultCenter().PostNotification(this, "SetEnemyLife",l.ToString());
		}
	}
	public void SetEnemyLife(Notification notification){
		// The value arrives as text formatted with the current culture and is parsed with the same
		// culture.
		float l = float.Parse((notification.data as string));
		
		// The player earns half the life removed, truncated after adding. Example: 5 points, life
		// 100 to 79 gives (int)(5 + 10.5) = 15.
		ControlGame.ins.points = (int)(ControlGame.ins.points + (life-l)/2);
		life = l;
		
		// The bar's x scale is the life fraction. For example, 30 of 120 gives 0.25.
		float procent = l/maxLife;
		Vector3 scale = lifeBar.localScale;
		scale.x = procent;
		lifeBar.localScale = scale;
		if(life <= 0)
			NotificationCenter.DefaultCenter().PostNotification(this, "EnemyDeath");
	}
}
