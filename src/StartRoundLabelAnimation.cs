/*
 * Plays the round-start label animation at once in single-player or on the host. A multiplayer
 * client instead waits for the StartFadeIn notification, which MultiController posts after the
 * tank choices arrive.
 */
using System;
using UnityEngine;

[Serializable]
public class StartRoundLabelAnimation : MonoBehaviour
{
	public virtual void Start()
	{
		if (!MultiController.isMultiplayerMode || MultiController.isHost)
		{
			animation.Play();
		}
		else
		{
			NotificationCenter.DefaultCenter().AddObserver(this, "StartFadeIn");
		}
	}

	public virtual void Update()
	{
	}

	public virtual void StartFadeIn()
	{
		animation.Play();
	}

	public virtual void Main()
	{
	}
}
