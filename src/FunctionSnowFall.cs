using UnityEngine;

[System.Serializable]
public class FunctionSnowFall : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start (){
		// Snow plays only when the roll exceeds 0.5, about half of loads.
		if( Random.Range(0f,1f) > 0.5f )particleSystem.Play();
	}
	
	// Update is called once per frame
	public virtual void Update (){
	
	}
}
