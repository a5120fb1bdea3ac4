/*
 * Drives an AI character's effects from its AI_Controller: the weapon trail shows only while the
 * current action is Attack, a hit starts the blood particles and the Hit action, and destruction
 * moves a pooled death effect to this position.
 */
using UnityEngine;

public class AIParameters : MonoBehaviour 
{
	public GameObject bloodParticles;
	public GameObject weaponTrail;
	
	public PoolManager FX_Pool;
	public string tagDeathFX;
	
	private AI_Controller aiController;

	public virtual void Start() 
	{
		if(!aiController) aiController = (AI_Controller)GetComponent(typeof(AI_Controller));
	}

	public virtual void Update() 
	{
		if(weaponTrail)
		{
			if(aiController.currentAction.actionType == AI_ActionTypes.Attack)
				weaponTrail.SetActive(true);
			else
				weaponTrail.SetActive(false);
		}
	}
		
	public virtual void OnDestroy() 
	{
		if(FX_Pool)
		{
			GameObject deathFX = FX_Pool.GetObjectByName(tagDeathFX);
			if(deathFX) deathFX.transform.position = transform.position;
		}
	}
		
	public virtual void ApplyDamage(float amount) 
	{
		// A hit on a character with no life left does nothing, and amount itself is not applied
		// here.
		if(aiController.GetCurrentLife() > 0)
		{
			//Activate the blood particles
			bloodParticles.SetActive(true);
			//Activate the hit animation.
			aiController.ManageAction(aiController.GetActionByID(AI_ActionTypes.Hit));
		}
	}
}
