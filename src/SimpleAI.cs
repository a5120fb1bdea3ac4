/*
 * Enemy behaviour driven by distance to the target. Within twice activeDistance the animated child
 * is active and the rigidbody awake; farther away both are put to rest. While active, it patrols
 * around its start point when the target is at least activeDistance away, attacks within
 * attackDistance, and otherwise chases through Dynamic_PathFinding. At zero life ApplyDamage plays
 * the die effect. Die disables the object after a three-second timer, and OnDisable then restores
 * life and moves a pooled death effect here.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class SimpleAI : MonoBehaviour
{

	public float life;

	public float speed;

	public float damage;

	public float meleeDistance;

	public float attackRate;

	public bool enableRangedAttack;

	public bool enablePatrol;

	public float patrolRange;

	public float activeDistance;

	public Dynamic_PathFinding pathFinder;

	public GameObject target;

	public GameObject animatedObject;

	public Action_FX AttackFX;

	public Action_FX MoveFX;

	public Action_FX HitFX;

	public Action_FX DieFX;

	public GameObject bloodParticles;

	public GameObject weaponTrail;

	public PoolManager FX_Pool;

	public string tagDeathFX;

	private float startSpeed;

	private float rangedAttackDistance;

	private float timer;

	private float attackDistance;

	private float initialLife;

	private Vector3 origin;

	public SimpleAI()
	{
		life = 10f;
		speed = 10f;
		damage = 2f;
		meleeDistance = 2f;
		attackRate = 2f;
		enableRangedAttack = true;
		enablePatrol = true;
		patrolRange = 10f;
		activeDistance = 10f;
	}

	public virtual void  Start()
	{
		startSpeed = speed;
		// Ranged reach is half the activation distance: with the default 10, ranged enemies attack
		// from 5 units and melee ones from meleeDistance.
		rangedAttackDistance = activeDistance / 2f;
		if (enableRangedAttack)
		{
			attackDistance = rangedAttackDistance;
		}
		else
		{
			attackDistance = meleeDistance;
		}
		initialLife = life;
		Quaternion rotation = transform.rotation;
		// Only the y component of a random quaternion is copied in, so each enemy starts with a
		// varied rotation.
		rotation.y = Random.rotation.y;
		transform.rotation = rotation;
		// origin anchors the patrol area.
		origin = transform.position;
	}

	public virtual void  Update()
	{
		if (life > 0f)
		{
			// The wake radius is twice the chase radius, so an enemy between activeDistance and
			// twice that is awake but only patrols.
			if (Vector3.Distance(transform.position, target.transform.position) <= activeDistance * 2f)
			{
				if (!animatedObject.active)
				{
					rigidbody.WakeUp();
					animatedObject.SetActiveRecursively(true);
				}
			}
			else
			{
				if (animatedObject.activeSelf)
				{
					rigidbody.Sleep();
					animatedObject.SetActiveRecursively(false);
				}
			}
			if (animatedObject.activeSelf)
			{
				if (Vector3.Distance(transform.position, target.transform.position) >= activeDistance)
				{
					if (enablePatrol)
					{
						Patrol();
					}
				}
				else
				{
					if (Vector3.Distance(transform.position, target.transform.position) <= attackDistance)
					{
						Attack();
					}
					else
					{
						Move();
					}
				}
			}
		}
		else
		{
			Die();
		}
	}

	public virtual void  Patrol()
	{
		if (weaponTrail) weaponTrail.SetActive(false);
		RaycastHit raycastHit;
		// Distance is measured horizontally by giving origin the current y. Past patrolRange the
		// enemy walks straight back.
		if (Vector3.Distance(new Vector3(origin.x, transform.position.y, origin.z), transform.position) > patrolRange)
		{
			transform.LookAt(new Vector3(origin.x, transform.position.y, origin.z));
			MoveFX.PerformAction(animatedObject);
			// Patrol speed is two thirds of startSpeed: 10 gives about 6.67.
			speed = startSpeed / 1.5f;
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
		else
		{
			if (Physics.Raycast(transform.position, transform.forward, out raycastHit, meleeDistance))
			{
				// With a wall within meleeDistance ahead, the enemy turns in place at 100 degrees
				// per second until the ray is clear.
				transform.Rotate(Vector3.up, 100f * Time.deltaTime);
			}
			else
			{
				MoveFX.PerformAction(animatedObject);
				speed = startSpeed / 1.5f;
				transform.Translate(Vector3.forward * speed * Time.deltaTime);
			}
		}
	}

	public virtual void  Attack()
	{
		// Speed is zeroed while attacking; Move and Patrol restore it.
		speed = 0f;
		if (weaponTrail) weaponTrail.gameObject.SetActive(true);
		RaycastHit raycastHit;
		// A ranged attack fires only when the ray toward the target hits the target or nothing
		// within rangedAttackDistance; otherwise the enemy keeps approaching.
		if (!enableRangedAttack || !Physics.Raycast(transform.position, target.transform.position - transform.position, out raycastHit, rangedAttackDistance) || raycastHit.transform == target.transform)
		{
			Vector3 position = target.transform.position;
			position.y = transform.position.y;
			transform.LookAt(position);
			// timer is the cooldown: one strike, then attackRate seconds before the next. It
			// counts down below even when this frame falls back to Move.
			if (timer <= 0f)
			{
				AttackFX.PerformAction(animatedObject);
				if (enableRangedAttack)
				{
					// Ranged attacks go to any component on this object or its children that
					// handles RangedAttack. Melee damage goes straight to the target's
					// ApplyDamage.
					BroadcastMessage("RangedAttack", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					target.BroadcastMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
				}
				timer = attackRate;
			}
		}
		else
		{
			Move();
		}
		if (timer > 0f)
		{
			timer -= Time.deltaTime;
		}
	}

	public virtual void  Move()
	{
		if (weaponTrail) weaponTrail.gameObject.SetActive(false);
		speed = startSpeed;
		pathFinder.PathFinding(target);
		MoveFX.PerformAction(animatedObject);
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}

	public virtual void  Die()
	{
		// Die shares timer with the attack cooldown. ApplyDamage sets it to 3 at death, so the
		// object is disabled about three seconds later.
		timer -= Time.deltaTime;
		if (timer <= 0f)
		{
			// Undoes the collider, tag and rigidbody changes that ApplyDamage made at death, just
			// before disabling.
			collider.enabled = true;
			gameObject.tag = "enemy";
			rigidbody.WakeUp();
			gameObject.SetActiveRecursively(false);
		}
	}

	public virtual void  OnDisable()
	{
		// initialLife is set only in Start, so a disable before Start leaves life unchanged.
		if (initialLife > 0f)
		{
			life = initialLife;
		}
		if (FX_Pool)
		{
			GameObject deathFX = FX_Pool.GetObjectByName(tagDeathFX);
			if (deathFX)
			{
				deathFX.transform.position = transform.position;
			}
		}
	}

	public virtual void  ApplyDamage(float amount)
	{
		life -= amount;
		bloodParticles.SetActive(true);
		HitFX.PerformAction(animatedObject);
		// Each hit at or below zero life runs this block again, which resets timer to 3.
		if (life <= 0f)
		{
			DieFX.PerformAction(animatedObject);
			timer = 3f;
			gameObject.tag = "Untagged";
			collider.enabled = false;
			rigidbody.Sleep();
			// Any component on this object that handles Open is told about the death.
			gameObject.SendMessage("Open", SendMessageOptions.DontRequireReceiver);
		}
	}
}
