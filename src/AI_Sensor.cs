/*
 * Remembers the last tagged collider staying inside this trigger for AI_Controller to read; any
 * exit clears it, even another collider's, and an empty slot reads as the string "null".
 */
using System;
using UnityEngine;

[Serializable]
public class AI_Sensor : MonoBehaviour
{
	public GameObject triggeredObject;
        
	public virtual string GetTriggeredObjectTag()
	{
		return !triggeredObject ? "null" : triggeredObject.tag;
	}
        
	public virtual void OnTriggerStay(Collider other)
	{
		if (other.tag != "Untagged")
		{
			triggeredObject = other.gameObject;
		}
	}
        
	public virtual void OnTriggerExit(Collider other)
	{
		triggeredObject = null;
	}
        
	public virtual void OnDrawGizmos()
	{
	}
        
	public virtual void Main()
	{
	}
}
