using UnityEngine;

/// <summary>
/// Plays the player's actions, as AI_Controller's ManageAction does for the AI: clip, sound, duration
/// and the handler named by the action type.
/// </summary>
public class PlayerDirector : MonoBehaviour
{
	public PlayerCursor gameCursor;
	public GameObject animatedObject;
	public Action currentAction;

	private float timer;

	public virtual void Update()
	{
		if (timer > 0f)
			timer -= Time.deltaTime;
	}

	/// <summary>
	/// A new action replaces the current one when its priority is not lower, or when the current one's
	/// duration has run out; the current one, requested again, restarts its duration; a refused action
	/// does nothing.
	/// </summary>
	public virtual void ManageAction(Action action)
	{
		if (action == currentAction)
		{
			timer = action.actionDuration;
			// A looped clip restarts once it has stopped.
			if (action.loopAnimation && animatedObject && animatedObject.animation && !animatedObject.animation.isPlaying)
				PlayClip(action.animationClip);
		}
		else if (action.actionPriority >= currentAction.actionPriority || timer <= 0f)
		{
			// The alternative clip, when set, plays half of the time.
			PlayClip(action.alternativeAnimationClip && Random.value < 0.5f ? action.alternativeAnimationClip : action.animationClip);
			currentAction = action;
			timer = action.actionDuration;
		}
		else
			return;
		if (audio && action.sound && !audio.isPlaying)
		{
			audio.clip = action.sound;
			audio.Play();
		}
		if (action.callDirectorFunction)
			SendMessage(action.actionType.ToString(), SendMessageOptions.DontRequireReceiver);
	}

	public virtual void PlayClip(AnimationClip clip)
	{
		if (clip && animatedObject && animatedObject.animation)
			animatedObject.animation.CrossFade(clip.name);
	}

	/// <summary>
	/// Turns to the cursor and walks toward it at customParameter units a second.
	/// </summary>
	public virtual void Move()
	{
		WalkTo(gameCursor.transform.position, 0f);
	}

	/// <summary>
	/// Walks toward the cursor's object until within activationDistance, facing it.
	/// </summary>
	public virtual void Attack()
	{
		if (gameCursor.triggeredObject)
			WalkTo(gameCursor.triggeredObject.transform.position, currentAction.activationDistance);
	}

	public virtual void Die()
	{
		((PlayerController)GetComponent(typeof(PlayerController))).enabled = false;
	}

	public virtual void WalkTo(Vector3 position, float stopDistance)
	{
		position.y = transform.position.y;
		transform.LookAt(position);
		if (Vector3.Distance(transform.position, position) > stopDistance)
			transform.Translate(Vector3.forward * currentAction.customParameter * Time.deltaTime);
	}
}
