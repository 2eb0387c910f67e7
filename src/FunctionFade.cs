using UnityEngine;

[System.Serializable]
public class FunctionFade : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start (){
		NotificationCenter.DefaultCenter().AddObserver(this,"StartFadeOut");
	}
	
	// The notification's data names the level to load.
	public virtual void StartFadeOut(Notification notification){
		Application.LoadLevel((string)notification.data);
	}
}
