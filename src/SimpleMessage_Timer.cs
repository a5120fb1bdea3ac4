/*
 * Asks the message manager to show a phrase timeDelay seconds after start. It then either disables
 * itself or shows the phrase again every timeDelay seconds.
 */
using UnityEngine;
using System;

[Serializable]
public class SimpleMessage_Timer : MonoBehaviour
{
	public SimpleMessage_Manager messageManager;

	public int phraseID;

	public float timeDelay;

	public bool showOnce;

	private float timeToShow;

	public SimpleMessage_Timer()
	{
		showOnce = true;
	}

	public virtual void  Start()
	{
		timeToShow = Time.time + timeDelay;
	}

	public virtual void  Update()
	{
		if (timeToShow <= Time.time)
		{
			messageManager.ShowPhrase(phraseID);
			if (showOnce)
			{
				enabled = false;
				return;
			}
			timeToShow = Time.time + timeDelay;
		}
	}
}
