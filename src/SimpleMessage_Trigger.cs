/*
 * Shows a phrase when a collider with the given tag enters this trigger, or when any collider does
 * if the tag is empty. With showOnce the whole object is destroyed after the first showing. The
 * trigger volume is drawn as a green gizmo.
 */
using UnityEngine;
using System;

[Serializable]
public class SimpleMessage_Trigger : MonoBehaviour
{
	public SimpleMessage_Manager messageManager;
	public int phraseID;

	public string triggerObjectTag;

	public bool showOnce;

	public SimpleMessage_Trigger()
	{
		triggerObjectTag = "Player";
		showOnce = true;
	}

	public virtual void  OnTriggerEnter(Collider other)
	{
		if (other.tag == triggerObjectTag || triggerObjectTag == string.Empty)
		{
			messageManager.ShowPhrase(phraseID);
			if (showOnce)
			{
				Destroy(gameObject);
			}
		}
	}

	public virtual void  OnDrawGizmos()
	{
		Gizmos.color = new Color(0f, 1f, 0f, 0.5f);
		Gizmos.DrawCube(transform.position, collider.bounds.size);
	}
}
