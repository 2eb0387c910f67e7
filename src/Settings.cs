/*
 * Keeps a single persistent Settings object across scene loads and holds the static isLite flag.
 * That flag defaults to true, and MultiController reads it to destroy the banner ad.
 */
using System;
using UnityEngine;

[Serializable]
public class Settings : MonoBehaviour
{
	[NonSerialized]
	public static Settings instance;
	[NonSerialized]
	public static bool isLite = true;

	public virtual void Awake()
	{
		if (instance)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			instance = this;
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
