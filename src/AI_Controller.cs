/*
 * Each frame Update picks an action type from the distance to the remembered enemy, the view
 * sensor's object and the remaining life, then passes the matching AI_Action to ManageAction.
 * ManageAction plays that action's animation and sound and sends a message named after the type,
 * so methods such as Patrol, Attack or Heal run as that action's per-frame behaviour and may
 * switch action themselves. The shared timer restarts at actionDuration on each switch and paces
 * attacks, healing and seeking. A runaway object made in Start serves as both patrol waypoint and
 * flee target.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AI_Action
{
	public string Caption = null;
        
	public AI_ActionTypes actionType;
        
	public float actionDuration;
        
	public AnimationClip animationClip;
        
	public bool loopAnimation;
        
	public AudioClip sound;
        
	/// <summary>
	/// Its meaning depends on the action: speed for Move, damage for Attack, life per tick for
	/// Heal, seconds before removal for Die, rotation divisor for Seek, and distance scale for
	/// Patrol and RunAway.
	/// </summary>
	public float customValue;
}

[Serializable]
public class AI_Controller : MonoBehaviour
{
	// Indexes actions, so its order is the order of the actions array.
	public enum ActionID
	{
		IDLE, MOVE_TO_PLAYER, HOT_TO_PLAYER, SEARCH_PLAYER, PLAY_DANCE, BATTLE_WAIT, BATTLE_RUN, DIE, BATTLE_WALK, TAKE_DAMAGE
	}

	public AI_Sensor viewTrigger;
        
	public PathFollowing pathFollower;
        
	public GameObject animatedObject;
        
	public string enemyTag = null;
        
	public GameObject followAlly;
        
	public bool enableRangedAttack;
        
	public bool patrolOnce;
        
	public float life;
        
	public AI_Action[] actions;
        
	public AI_Action currentAction;
        
	private float meleeAttackDistance;
        
	private float rangedAttackDistance;
        
	private float lifeCriticalPercent;
        
	private float currentLife;
        
	private float timer;
        
	private GameObject enemy;
        
	private GameObject runAwayObject;
        
	public AI_Controller()
	{
		enableRangedAttack = true;
		patrolOnce = true;
		life = 100f;
		meleeAttackDistance = 2f;
		rangedAttackDistance = 20f;
		lifeCriticalPercent = 0.3f;
	}
        
	public virtual IEnumerator Start()
	{
		rangedAttackDistance = GetMaxLookingDistance(viewTrigger.gameObject.collider);
		meleeAttackDistance = pathFollower.waypointActivationDistance;
		currentLife = life;
		
		// Starting it on the NPC puts it within melee distance, so the first Patrol call moves it
		// to a random point.
		runAwayObject = new GameObject();
		runAwayObject.name = gameObject.name + "_Runaway_Target";
		runAwayObject.transform.position = transform.position;
		runAwayObject.tag = "EditorOnly";
		yield return new WaitForEndOfFrame();
	}
        
	/// <summary>
	/// A null target keeps the previous one, so callers that only stop following pass null.
	/// </summary>
	public virtual void EnablePathFollowing(bool isEnabled, GameObject pathTarget)
	{
		if (pathTarget)
		{
			pathFollower.pathFindingScript.target = pathTarget.transform;
		}
		pathFollower.enabled = isEnabled;
		pathFollower.pathFindingScript.enabled = isEnabled;
	}
        
	/// <summary>
	/// Takes the largest bounding extent and returns half of it plus the distance to the collider
	/// centre; extents 10, 4 and 6 with the centre 3 units away give 10 - (5 - 3) = 8.
	/// </summary>
	public virtual float GetMaxLookingDistance(Collider collider)
	{
		var reach = collider.bounds.size.x;
		if (collider.bounds.size.x < collider.bounds.size.z)
		{
			reach = collider.bounds.size.z;
		}
		if (reach < collider.bounds.size.y)
		{
			reach = collider.bounds.size.y;
		}
		reach -= reach / 2f - Vector3.Distance(transform.position, collider.bounds.center);
		return reach;
	}
        
	/// <summary>
	/// Returns the first entry of that type, or else the first entry overall, so actions must not
	/// be empty.
	/// </summary>
	public virtual AI_Action GetActionByID(AI_ActionTypes actionID)
	{
		for (var i = 0; i < actions.Length; i++)
		{
			if (actions[i].actionType == actionID)
			{
				return actions[i];
			}
		}
		return actions[0];
	}
        
	/// <summary>
	/// Repeating the current action only restarts a stopped looping clip and resends the message; a
	/// new action crossfades its clip (except for Idle) and restarts the timer. Sound starts only
	/// on a silent audio source.
	/// </summary>
	public virtual void ManageAction(AI_Action action)
	{
		if (action == currentAction)
		{
			if (currentAction.loopAnimation && !animatedObject.animation.isPlaying)
			{
				animatedObject.animation.CrossFade(currentAction.animationClip.name);
			}
			SendMessage(action.actionType.ToString(), SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if (animatedObject && animatedObject.animation && action.animationClip)
			{
				if (action.actionType != AI_ActionTypes.Idle)
				{
					animatedObject.animation.CrossFade(action.animationClip.name);
				}
			}
			currentAction = action;
			timer = currentAction.actionDuration;
			SendMessage(action.actionType.ToString(), SendMessageOptions.DontRequireReceiver);
		}
		if (audio && action.sound && !audio.isPlaying)
		{
			audio.clip = action.sound;
			audio.Play();
		}
	}
        
	public virtual void Update()
	{
		var actionID = currentAction.actionType;
		if (timer > 0.0)
		{
			timer -= Time.deltaTime;
		}
		if (enemy && enemy.tag != "Untagged")
		{
			var distance = Vector3.Distance(enemy.transform.position, transform.position);
			// && binds tighter than ||, so melee range always qualifies: with a melee distance of
			// 2 the NPC attacks within 2.2 units even without ranged attack.
			if (enableRangedAttack && distance <= rangedAttackDistance || distance <= meleeAttackDistance * 1.1f)
			{
				EnablePathFollowing(false, null);
				// Reaching the runaway target counts as arrival rather than a fight, so the target
				// is dropped.
				if (enemy != runAwayObject)
				{
					actionID = AI_ActionTypes.Attack;
				}
				else
				{
					enemy = null;
				}
			}
			else
			{
				EnablePathFollowing(true, enemy);
				actionID = AI_ActionTypes.Move;
			}
		}
		else if (viewTrigger.GetTriggeredObjectTag() == enemyTag)
		{
			// Below critical life the NPC heads for the runaway object instead of the enemy it
			// sees.
			if (currentLife < life * lifeCriticalPercent)
			{
				enemy = runAwayObject;
			}
			else
			{
				enemy = viewTrigger.triggeredObject;
			}
		}
		else
		{
			enemy = null;
			// Without an ally, Seek and Patrol alternate through patrolOnce: Patrol clears it once
			// the NPC moves, and Seek sets it again when its timer expires.
			if (followAlly)
			{
				ManageAction(GetActionByID(AI_ActionTypes.Follow));
			}
			else if (!patrolOnce)
			{
				actionID = AI_ActionTypes.Seek;
			}
			else if (patrolOnce)
			{
				actionID = AI_ActionTypes.Patrol;
			}
		}
		// Low life overrides the chosen action: Die at zero or below, RunAway while any target
		// exists, else Heal.
		if (currentLife < life * lifeCriticalPercent)
		{
			if (currentLife <= 0.0)
			{
				actionID = AI_ActionTypes.Die;
			}
			else if (enemy)
			{
				actionID = AI_ActionTypes.RunAway;
			}
			else
			{
				actionID = AI_ActionTypes.Heal;
			}
		}
		ManageAction(GetActionByID(actionID));
	}
        
	public virtual void Idle()
	{
		if (followAlly)
		{
			ManageAction(GetActionByID(AI_ActionTypes.Follow));
		}
		else if (patrolOnce)
		{
			ManageAction(GetActionByID(AI_ActionTypes.Patrol));
		}
		else 
		{
			ManageAction(GetActionByID(AI_ActionTypes.Seek));
		}
	}
        
	/// <summary>
	/// With no enemy and the waypoint reached, moves the waypoint to a random point up to
	/// rangedAttackDistance × customValue away at this NPC's height, e.g. within 10 units for 20 ×
	/// 0.5; a frame later, if the NPC is moving, later idle time goes to Seek.
	/// </summary>
	public virtual IEnumerator Patrol()
	{
		if (runAwayObject)
		{
			EnablePathFollowing(true, runAwayObject);
			if (enemy == null && Vector3.Distance(runAwayObject.transform.position, transform.position) < meleeAttackDistance)
			{
				runAwayObject.transform.position = transform.position + UnityEngine.Random.onUnitSphere * rangedAttackDistance * currentAction.customValue;
				var position = runAwayObject.transform.position;
				position.y = transform.position.y;
				runAwayObject.transform.position = position;
				yield return new WaitForEndOfFrame();
				if (pathFollower.inMove)
				{
					patrolOnce = false;
					EnablePathFollowing(false, null);
				}
			}
		}
	}
        
	public virtual void Follow()
	{
		if (pathFollower.inMove)
		{
			EnablePathFollowing(true, followAlly);
			ManageAction(GetActionByID(AI_ActionTypes.Move));
		}
		else
		{
			ManageAction(GetActionByID(AI_ActionTypes.Seek));
			EnablePathFollowing(false, null);
		}
	}
        
	public virtual void Seek()
	{
		EnablePathFollowing(false, null);
		if (timer > 0f)
		{
			// Turns 1/customValue degrees per second; a customValue of 0.1 gives 10 degrees per
			// second.
			transform.Rotate(new Vector3(0f, Time.deltaTime / currentAction.customValue, 0f));
		}
		else
		{
			patrolOnce = true;
		}
	}
        
	public virtual void Move()
	{
		pathFollower.speed = currentAction.customValue;
		if (pathFollower.pathFindingScript.enabled && pathFollower.pathFindingScript.noPathFound)
		{
			enemy = null;
		}
	}
        
	public virtual void Attack()
	{
		RaycastHit hit;
		if (!enemy || enemy.tag == "Untagged")
		{
			if (followAlly)
			{
				ManageAction(GetActionByID(AI_ActionTypes.Follow));
			}
			else
			{
				pathFollower.pathFindingScript.target = runAwayObject.transform;
				ManageAction(GetActionByID(AI_ActionTypes.Idle));
			}
		}
		else if (!enableRangedAttack || !Physics.Raycast(transform.position, enemy.transform.position - transform.position, out hit, rangedAttackDistance) || hit.transform == enemy.transform)
		{
			// Reached when ranged attack is off, the ray hits nothing in range, or its first hit
			// is the enemy; any other hit means the view is blocked, and the NPC moves closer
			// instead.
			var position = enemy.transform.position;
			position.y = transform.position.y;
			transform.LookAt(position);
			if (timer <= 0f)
			{
				// One hit per actionDuration, sent to the enemy and its children as ApplyDamage
				// with customValue.
				enemy.BroadcastMessage("ApplyDamage", currentAction.customValue, SendMessageOptions.DontRequireReceiver);
				timer = currentAction.actionDuration;
			}
		}
		else
		{
			EnablePathFollowing(true, enemy);
			ManageAction(GetActionByID(AI_ActionTypes.Move));
		}
	}
        
	public virtual void RunAway()
	{
		// An enemy within twice melee distance makes the NPC pick a new random flee point and
		// treat it as the enemy; otherwise it paths to the current enemy.
		if (enemy && Vector3.Distance(enemy.transform.position, transform.position) < meleeAttackDistance * 2f)
		{
			runAwayObject.transform.position = transform.position + UnityEngine.Random.onUnitSphere * rangedAttackDistance * currentAction.customValue;
			var position = runAwayObject.transform.position;
			position.y = transform.position.y;
			runAwayObject.transform.position = position;
			enemy = runAwayObject;
		}
		EnablePathFollowing(true, enemy);
	}
        
	public virtual void Heal()
	{
		// Adds customValue once per actionDuration, firing once the timer is at or below a tenth
		// of a second.
		if (timer <= 0.1f)
		{
			currentLife += currentAction.customValue;
			timer = currentAction.actionDuration;
			if (currentLife >= life)
			{
				currentLife = life;
				// Making the runaway object the enemy lets Update drop it once it is within attack
				// range.
				enemy = runAwayObject;
				EnablePathFollowing(false, null);
				timer = -1f;
				ManageAction(GetActionByID(AI_ActionTypes.Idle));
			}
		}
	}
        
	public virtual void Die()
	{
		EnablePathFollowing(false, null);
		// Untagged makes controllers and sensors ignore this object; Open lets a PickupHolder here
		// start its emission.
		gameObject.tag = "Untagged";
		gameObject.SendMessage("Open");
		Destroy(runAwayObject);
		Destroy(gameObject.collider);
		Destroy(gameObject.rigidbody);
		// Waiting the Die delay (customValue) leaves time for the death animation.
		Destroy(gameObject, currentAction.customValue);
	}
        
	public virtual void Hit()
	{
		if (!enemy || enemy.tag == "Untagged")
		{
			ManageAction(GetActionByID(AI_ActionTypes.Patrol));
		}
		else 
		{
			ManageAction(GetActionByID(AI_ActionTypes.Attack));
		}
	}
        
	public virtual void ApplyDamage(float amount)
	{
		// Life may drop below zero here; Update checks it for Die on the next frame.
		currentLife -= amount;
		if (!enemy || enemy.tag == "Untagged")
		{
			ManageAction(GetActionByID(AI_ActionTypes.Patrol));
		}
	}
        
	public virtual void SetLifeCriticalPercent(float amount)
	{
		// A fraction of life: 0.3 of 100 life means fleeing or healing below 30.
		lifeCriticalPercent = amount;
	}
        
	public virtual float GetCurrentLife()
	{
		return currentLife;
	}
        
	public virtual void Main()
	{
	}
}
