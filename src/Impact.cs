/*
 * Runs once when an impact object spawns. It first posts "ImpactEvent" and "ShakeCamera" with
 * itself as sender, so observers can read its power, shooter and position. It then pushes and
 * notifies every rigidbody within 1.3 units and destroys itself after 3 seconds.
 */
using UnityEngine;
using System.Collections;

public class Impact : MonoBehaviour {
	public GameObject fragObject;
	public float power;
	public float expPower;
	public string shooter;

	/// <summary>
	/// Start returns IEnumerator, so Unity runs it as a coroutine. That lets it wait before
	/// self-destructing.
	/// </summary>
	public IEnumerator Start () {
		
		NotificationCenter.DefaultCenter().PostNotification(this, "ImpactEvent");
		NotificationCenter.DefaultCenter().PostNotification(this, "ShakeCamera");

		Collider[] colliders = Physics.OverlapSphere (transform.position,1.3f);
		foreach(Collider hit in colliders){
			if(hit&&hit.rigidbody) {
				// Objects named "frag(Clone)" are skipped, so they get neither the "ObjectHit"
				// message nor the explosion force.
				if(hit.transform.gameObject.name == "frag(Clone)")
					continue;
				hit.transform.gameObject.SendMessage("ObjectHit", SendMessageOptions.DontRequireReceiver);
				// Force falls off over a radius of 2 from the impact point, with an upward
				// modifier of 0.5.
				hit.rigidbody.AddExplosionForce(expPower,transform.position,2,0.5f);
				// A hit object whose parent is named "teherauto_01" also has DestroyMesh called on
				// its TruckDestroyMesh component.
				if(hit.transform.parent && hit.transform.parent.name == "teherauto_01"){
					MonoBehaviour.print("talalt");
					(hit.transform.gameObject.GetComponent(typeof(TruckDestroyMesh)) as TruckDestroyMesh).DestroyMesh();
				}
			}
		}
		 
		yield return new WaitForSeconds(3);
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
}
