/*
 * Swaps this object's mesh for destroyedMesh when DestroyMesh is called; until then the original
 * mesh stays.
 */
using System;
using UnityEngine;

[Serializable]
public class TruckDestroyMesh : MonoBehaviour
{
	public Mesh destroyedMesh;

	public virtual void DestroyMesh()
	{
		((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = destroyedMesh;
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
