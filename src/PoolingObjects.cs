/*
 * Serializable settings entry holding a name, a prefab, a quantity and an auto-pool flag.
 */
using System;
using UnityEngine;

[Serializable]
public class PoolingObjects
{
	public String customName ;
	public GameObject objectPrefab ;
	public int quantity = 1 ;
	public bool addAutoPoolScript = true ;
}
