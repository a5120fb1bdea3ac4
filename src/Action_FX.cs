/*
 * Plays an animation clip by cross-fade and a sound on a given object, and skips either part when
 * the object lacks that component or the clip is unset.
 */
using UnityEngine;
using System;

[Serializable]
public class Action_FX
{

	public AnimationClip animationClip;

	public AudioClip sound;

	public virtual void  PerformAction(GameObject animatedObject)
	{
		if (animatedObject.animation && animationClip)
		{
			animatedObject.animation.CrossFade(animationClip.name);
		}
		if (animatedObject.audio && sound)
		{
			animatedObject.audio.clip = sound;
			animatedObject.audio.Play();
		}
	}
}
