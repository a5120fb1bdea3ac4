/*
 * Shows or hides all direct children of this object, either by distance to the player every frame
 * or when a Player-tagged collider enters or leaves its trigger; the children start hidden.
 */
using UnityEngine;

public class Culling : MonoBehaviour 
{
	public Transform player;
	public float cullOnDistance;
	public bool cullByTrigger;
	
	public Culling()
	{
		cullByTrigger = true;
	}
	
	public virtual void Start() 
	{
		Cull(false);
	}
	public virtual void Update() 
	{
		// With a positive cullOnDistance, this check runs every frame and overrides any result set
		// by the triggers.
		if(cullOnDistance > 0)
		{
			//If the object is too far away, we make visible false.
			if(Vector3.Distance(transform.position, player.position) >= cullOnDistance)
				Cull(false);
			else
				Cull(true);
		}
	}
	
	public virtual void OnTriggerEnter(Collider other) 
	{
		if(cullByTrigger)
		{
			if(other.tag == "Player")
				Cull(true);
		}
	}
	
	public virtual void OnTriggerExit(Collider other) 
	{
		if(cullByTrigger)
		{
			if(other.tag == "Player")
				Cull(false);
		}
	}
	
	public virtual void Cull(bool visible) 
	{
		foreach(Transform _transform in transform) _transform.gameObject.SetActive(visible);
	}
}
