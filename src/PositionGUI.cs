/*
 * Pins a GUI object to a screen edge, corner or center of the GUI camera once in Awake, then
 * applies offsets and a fixed depth, and can scale it to span the camera's width.
 */
using System;
using UnityEngine;

[Serializable]
public class PositionGUI : MonoBehaviour
{
	public Camera guiCamera;
	public bool isStretchedToWidth;
	public positionX posX;
	public positionY posY;
	public float offsetX;
	public float offsetY;

	public virtual void Awake()
	{
		// Falls back to the object named GUICamera when none is assigned.
		if (!guiCamera)
		{
			guiCamera = GameObject.Find("GUICamera").camera;
		}
		MoveToPosition();
	}

	public virtual void Update()
	{
	}

	public virtual void MoveToPosition()
	{
		Vector3 screenPos = Vector3.zero;
		if (posX == positionX.left)
		{
			screenPos.x = 0;
		}
		else if (posX == positionX.center)
		{
			// Integer division, so a width of 1281 gives x = 640.
			screenPos.x = Screen.width / 2;
		}
		else if (posX == positionX.right)
		{
			screenPos.x = Screen.width;
		}
		if (posY == positionY.top)
		{
			screenPos.y = Screen.height;
		}
		else if (posY == positionY.middle)
		{
			screenPos.y = Screen.height / 2;
		}
		else if (posY == positionY.bottom)
		{
			screenPos.y = 0;
		}
		// The screen point has z = 0 before conversion; z is forced to 30 afterwards. A positive
		// offsetY moves the object down.
		transform.position = guiCamera.ScreenToWorldPoint(screenPos);
		Vector3 positionWithX = transform.position;
		positionWithX.x += offsetX;
		transform.position = positionWithX;
		Vector3 positionWithY = transform.position;
		positionWithY.y -= offsetY;
		transform.position = positionWithY;
		Vector3 positionWithZ = transform.position;
		positionWithZ.z = 30;
		transform.position = positionWithZ;
		if (isStretchedToWidth)
		{
			// Multiplies scale by the ratio of the visible world width to the renderer width. For
			// example, orthographicSize 5 and aspect 1.6 give a width of 16; with a renderer 8
			// wide, the scale doubles.
			transform.localScale = transform.localScale * (2 * guiCamera.orthographicSize * guiCamera.aspect / gameObject.renderer.bounds.size.x);
		}
	}

	public virtual void Main()
	{
	}
}

public enum positionX { left, center, right }

public enum positionY { top, middle, bottom }
