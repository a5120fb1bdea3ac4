/*
 * Pushes tuning values edited in the inspector into an AI_Controller on the same GameObject. Start
 * finds the controller if none is assigned. It then writes each value onto the controller itself
 * or onto one of its actions fetched with GetActionByID. Update repeats the same writes every
 * frame, but only when updateOnStartOnly is false, so that inspector edits made at run time reach
 * the controller. Life is the one value that only Start writes.
 */
using System;
using UnityEngine;

[Serializable]
public class AI_Tuner : MonoBehaviour
{
	/// <summary>
	/// When true, Update does nothing, and the values set in Start stay until something else
	/// changes them.
	/// </summary>
	public bool updateOnStartOnly = true ;
	public AI_Controller AIController ;
	public float life = 100 ;
	public float lifeCriticalPercent = 0.3f ;
	public GameObject allyToFollow ;
	public float idleDuration = 1 ;
	public float movementSpeed = 3 ;
	public float seekingSpeed = 5 ;
	public bool enablePatrol = true ;
	public float patrolDistance = 5 ;
	public String attackObjectsWithTag = "enemy" ;
	public bool enableRangedAttack = true ;
	public float attackDamage = 1 ;
	public float attackSpeed = 0.3f ;
	public float runawayRangeMultiplier = 2 ;
	public float healingSpeed = 1 ;
	public float healingLifeAmount = 5 ;
	public float delayBeforeDead = 1 ;


	public virtual void  Start (){
	// Only the same GameObject is searched; a controller assigned in the inspector is kept as it
	// is.
	if (!AIController)
		AIController = (AI_Controller) gameObject.GetComponent( typeof(AI_Controller));
	if (AIController)
	{
		// Written only here, so changing life in the inspector later does not reach the
		// controller.
		AIController.life = life;
		AIController.SetLifeCriticalPercent( lifeCriticalPercent);
		AIController.followAlly = allyToFollow;
		AIController.GetActionByID( AI_ActionTypes.Idle).actionDuration = idleDuration;
		AIController.GetActionByID( AI_ActionTypes.Move).customValue = movementSpeed;
		AIController.GetActionByID( AI_ActionTypes.Seek).customValue = seekingSpeed;
		AIController.enemyTag = attackObjectsWithTag;
		AIController.enableRangedAttack = enableRangedAttack;
		AIController.GetActionByID( AI_ActionTypes.Attack).customValue = attackDamage;
		AIController.GetActionByID( AI_ActionTypes.Attack).actionDuration = attackSpeed;
		AIController.GetActionByID( AI_ActionTypes.RunAway).customValue = runawayRangeMultiplier;
		AIController.GetActionByID( AI_ActionTypes.Heal).actionDuration = healingSpeed;
		AIController.GetActionByID( AI_ActionTypes.Heal).customValue = healingLifeAmount;
		AIController.GetActionByID( AI_ActionTypes.Die).customValue = delayBeforeDead;
		// The patrol toggle maps onto patrolOnce, while the distance goes to the Patrol action's
		// customValue.
		AIController.patrolOnce = enablePatrol;
		AIController.GetActionByID( AI_ActionTypes.Patrol).customValue = patrolDistance;
	}
	else
		Debug.Log("Can't find AIController for " + gameObject.name);
}

	public virtual void  Update (){
	// With updateOnStartOnly false and no controller found, the else branch logs a message every
	// frame.
	if (!updateOnStartOnly)
	if (AIController)
	{
		AIController.SetLifeCriticalPercent( lifeCriticalPercent);
		AIController.followAlly = allyToFollow;
		AIController.GetActionByID( AI_ActionTypes.Idle).actionDuration = idleDuration;
		AIController.GetActionByID( AI_ActionTypes.Move).customValue = movementSpeed;
		AIController.GetActionByID( AI_ActionTypes.Seek).customValue = seekingSpeed;
		AIController.enemyTag = attackObjectsWithTag;
		AIController.enableRangedAttack = enableRangedAttack;
		AIController.GetActionByID( AI_ActionTypes.Attack).customValue = attackDamage;
		AIController.GetActionByID( AI_ActionTypes.Attack).actionDuration = attackSpeed;
		AIController.GetActionByID( AI_ActionTypes.RunAway).customValue = runawayRangeMultiplier;
		AIController.GetActionByID( AI_ActionTypes.Heal).actionDuration = healingSpeed;
		AIController.GetActionByID( AI_ActionTypes.Heal).customValue = healingLifeAmount;
		AIController.GetActionByID( AI_ActionTypes.Die).customValue = delayBeforeDead;
		AIController.patrolOnce = enablePatrol;
		AIController.GetActionByID( AI_ActionTypes.Patrol).customValue = patrolDistance;
	}
	else
		Debug.Log("Can't find AIController for " + gameObject.name);
	}
}
