/*
 * Serializable record for one player action: its type, priority, duration, main and alternative
 * clips, sound, looping flag, the object tag that triggers it, activation distance and a spare
 * float parameter.
 */
using UnityEngine;
using System;

[Serializable]
public class Action
{

	public string Caption;

	public ActionTypes actionType;

	public int actionPriority;

	public float actionDuration;

	public AnimationClip animationClip;

	public AnimationClip alternativeAnimationClip;

	public AudioClip sound;

	public bool loopAnimation;

	public string triggeredObjectTag;

	public float activationDistance;

	public float customParameter;

	public bool callDirectorFunction;

	public Action()
	{
		callDirectorFunction = true;
	}
}
