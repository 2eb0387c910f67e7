/*
 * Places this object at the marker's position on the GUI camera in normalized 0–1 screen
 * coordinates, keeping its own z.
 */
using System;
using UnityEngine;

[Serializable]
public class PositionJoystick : MonoBehaviour
{
	public Transform marker;

	private Camera guiCamera;

	public virtual void Start()
	{
		guiCamera = GameObject.Find("GUICamera").camera;
		Vector3 pos = guiCamera.WorldToScreenPoint(marker.position);
		// For example, a marker at pixel (320,180) on a 1280x720 screen gives (0.25, 0.25).
		transform.position = new Vector3(pos.x / Screen.width, pos.y / Screen.height, transform.position.z);
	}

	public virtual void Main()
	{
	}
}
