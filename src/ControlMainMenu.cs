/*
 * Holds the main menu's two button interval fields, and nothing else.
 */
using System;
using UnityEngine;

[Serializable]
public class ControlMainMenu : MonoBehaviour
{
	public float intervalBetweenButtons;
	public float intervalBetweenButtonGroups;
}
