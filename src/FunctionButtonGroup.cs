/*
 * Slides a group of menu buttons in or out one after another. Start reads the stagger interval
 * from the ControlMainMenu on the object named Controller, moves every button to x = 100, and
 * starts the load-from-right coroutine if autoLoadButtonGroup is set. Each coroutine plays one
 * named clip per button in buttonOrder order, pausing for the interval between buttons.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FunctionButtonGroup : MonoBehaviour
{
	/// <summary>
	/// Array order sets which button animates first in every load and unload coroutine.
	/// </summary>
	public Transform[] buttonOrder;
	public bool autoLoadButtonGroup;
	
	private float intervalBetweenButtons;
	
	// Use this for initialization
	public virtual void Start (){
	
		//find
		intervalBetweenButtons = ((ControlMainMenu)GameObject.Find("Controller").GetComponent(typeof(ControlMainMenu))).intervalBetweenButtons;
		
		//initial set
		foreach( Transform Button in buttonOrder ){
			Vector3 position = Button.position;
			position.x = 100;
			Button.position = position;
		}
		
		//autoLoad
		if( autoLoadButtonGroup ) StartCoroutine(LoadButtonGroupFromRight());
	}
	
	public virtual IEnumerator LoadButtonGroupFromRight(){
		
		foreach( Transform Button in buttonOrder ){
			Button.animation.Play("button_right_to_center");
			// The pause staggers the starts; with an interval of 0.1 and four buttons, the last
			// clip starts 0.3 seconds after the first.
			yield return new WaitForSeconds(intervalBetweenButtons);
		}
	}
	
	public virtual IEnumerator LoadButtonGroupFromLeft(){
		
		foreach( Transform Button in buttonOrder ){
			Button.animation.Play("button_left_to_center");
			yield return new WaitForSeconds(intervalBetweenButtons);
		}
	}
	
	public virtual IEnumerator UnloadButtonGroupToRight(){
		
		foreach( Transform Button in buttonOrder ){
			Button.animation.Play("button_center_to_right");
			yield return new WaitForSeconds(intervalBetweenButtons);
		}
	}
	
	public virtual IEnumerator UnloadButtonGroupToLeft(){
	
		foreach( Transform Button in buttonOrder ){
			Button.animation.Play("button_center_to_left");
			yield return new WaitForSeconds(intervalBetweenButtons);
		}
	}
	
	// Update is called once per frame
	public virtual void Update (){
	
	}
}
