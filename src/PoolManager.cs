using System;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of its entries' prefabs, made on Awake, and hands them out activated.
/// </summary>
public class PoolManager : MonoBehaviour
{
	public PoolingObjects[] pooledObjects;

	public UnityScript.Lang.Array Pool = new UnityScript.Lang.Array();

	public virtual void Awake()
	{
		for (int i = 0; i < pooledObjects.Length; i++)
		{
			for (int j = 0; j < pooledObjects[i].quantity; j++)
			{
				GameObject prefab = pooledObjects[i].objectPrefab;
				GameObject copy = (GameObject)Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
				copy.name = String.IsNullOrEmpty(pooledObjects[i].customName) ? prefab.name : pooledObjects[i].customName;
				copy.SetActive(false);
				Pool.Add(copy);
			}
		}
	}

	/// <summary>
	/// Activates and returns pooled object id; null when there is none.
	/// </summary>
	public virtual GameObject GetObjectByID(int id)
	{
		if (id < 0 || id >= Pool.length)
			return null;
		GameObject pooled = (GameObject)Pool[id];
		if (pooled)
			pooled.SetActive(true);
		return pooled;
	}

	/// <summary>
	/// Activates and returns the first inactive pooled object of that name; null when none is free.
	/// </summary>
	public virtual GameObject GetObjectByName(string objectName)
	{
		for (int i = 0; i < Pool.length; i++)
		{
			GameObject pooled = (GameObject)Pool[i];
			if (pooled && !pooled.activeSelf && pooled.name == objectName)
			{
				pooled.SetActive(true);
				return pooled;
			}
		}
		return null;
	}
}
