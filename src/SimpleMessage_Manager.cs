/*
 * Shows a phrase from a list, or any given text, in one text element of a MenuWindow for
 * showingTime seconds, and plays the interaction sound if an AudioSource is attached. Update hides
 * the window once the deadline passes. The last phrase shown by index can be shown again.
 */
using System;
using UnityEngine;

[Serializable]
public class SimpleMessage_Manager : MonoBehaviour
{
	public MenuWindow window;

	public int textElementID;

	public float showingTime;

	public string[] phrases;

	public AudioClip interactionSound;

	private int lastPhrase;

	private float hideAtTime;

	public SimpleMessage_Manager()
	{
		showingTime = 1f;
	}

	public virtual void  Start()
	{
		if (!window)
		{
			window = (MenuWindow)gameObject.GetComponent(typeof(MenuWindow));
		}
	}

	public virtual void  Update()
	{
		if (window.enabled && hideAtTime < Time.time)
		{
			window.enabled = false;
		}
	}

	public virtual void  ShowLastPhrase()
	{
		ShowPhrase(lastPhrase);
	}

	public virtual void  ShowPhrase(int phraseID)
	{
		// An index at or past the end of phrases is ignored.
		if (phrases.Length > phraseID)
		{
			if (audio) audio.PlayOneShot(interactionSound);
			window.Elements[textElementID].caption = phrases[phraseID];
			window.enabled = true;
			hideAtTime = Time.time + showingTime;
			lastPhrase = phraseID;
		}
	}

	public virtual void  ShowCustomPhrase(string phrase)
	{
		if (audio) audio.PlayOneShot(interactionSound);
		window.Elements[textElementID].caption = phrase;
		window.enabled = true;
		// A custom phrase does not change lastPhrase.
		hideAtTime = Time.time + showingTime;
	}
}
