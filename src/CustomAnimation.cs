/*
 * At start, cuts named sub-clips out of the object's default animation clip by frame range and
 * speed. It then gives the clips named attack, run, die and hit to the four effect slots of the
 * linked SimpleAI.
 */
using UnityEngine;
using System;

[Serializable]
public class CustomAnimation : MonoBehaviour
{
	public SimpleAI ai;

	public animationPref[] animPrefs;

	public virtual void  Start()
	{
		for (int i = 0; i < animPrefs.Length; i++)
		{
			animation.AddClip(animation.clip, animPrefs[i].name, (int)animPrefs[i].frames.x, (int)animPrefs[i].frames.y, animPrefs[i].addLoopFrame);
			animation[animPrefs[i].name].speed = animPrefs[i].speed;
		}
		ai.AttackFX.animationClip = animation.GetClip("attack");
		ai.MoveFX.animationClip = animation.GetClip("run");
		ai.DieFX.animationClip = animation.GetClip("die");
		ai.HitFX.animationClip = animation.GetClip("hit");
	}
}
