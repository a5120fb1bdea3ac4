/*
 * A trigger-collider cursor that remembers the last tagged, non-player object it overlaps. It
 * reports that object's tag, or the literal "null" when there is none, and draws a red gizmo while
 * holding one.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerCursor : MonoBehaviour
{
	public GameObject triggeredObject;

	public virtual string GetTriggeredObjectTag()
	{
		if (!triggeredObject)
		{
			return "null";
		}
		return triggeredObject.tag;
	}

	public virtual void  OnTriggerStay(Collider other)
	{
		if (other && (other.tag != "Untagged") && (other.tag != "Player"))
		{
			triggeredObject = other.gameObject;
		}
	}

	public virtual void  OnTriggerExit(Collider other)
	{
		// Any exit clears the reference, even the exit of an object other than the one held.
		triggeredObject = null;
	}

	public virtual void  OnDrawGizmos()
	{
		if (triggeredObject)
		{
			Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
		}
		else
		{
			Gizmos.color = new Color(0f, 1f, 0f, 0.5f);
		}
		Gizmos.DrawCube(transform.position, collider.bounds.size);
	}
}
