using UnityEngine;

[System.Serializable]
public class FunctionCameraHolder : MonoBehaviour
{
	public Vector3 targetPos = new Vector3();
	public bool isGameOver;
	
	// Use this for initialization
	public virtual void Start (){
		// Both game-over notifications land here; each sets the target and turns on the glide.
		NotificationCenter.DefaultCenter().AddObserver(this,"GameOverWin");
		NotificationCenter.DefaultCenter().AddObserver(this,"GameOverLose");
	}
	
	public virtual void GameOverWin(){
		//target from goal
		targetPos = GameObject.Find("Enemy").transform.position;
		isGameOver = true;
	}
	
	public virtual void GameOverLose(){
		//target from initial
		targetPos = transform.position;
		isGameOver = true;
	}
	
	// Update is called once per frame
	public virtual void Update (){
	
		if( isGameOver){
			// Moves a deltaTime*2 share of the remaining distance each frame, e.g. 0.033 at 60
			// fps, easing out toward the target.
			transform.position = Vector3.Lerp(transform.position,targetPos,Time.deltaTime * 2);
			transform.Rotate(Vector3.up * Time.deltaTime * 50);
		}
	}
}
