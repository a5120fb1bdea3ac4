using UnityEngine;

public class TimedDestruction : MonoBehaviour 
{
	public float lifeTime;
	public bool onlyIfNotVisible;			//We will destroy this object only if it is not visible.

	//Use this for randomizing the lifetime value and avoid visual patterns (useful among with noFade for instance)
	public bool randomize;
	public Vector2 randomized_LifeTime_limits;
	private bool ReadyToDestroy;

	public TimedDestruction()
	{
		lifeTime = 3;
	}
	
	/// <summary>
	/// lifeTime becomes an absolute time: a lifeTime of 3 set at time 10 allows destruction after
	/// 13.
	/// </summary>
	public virtual void Start() 
	{
		if(randomize)	//Not accurate, but hey, it works
		{
			lifeTime = Random.value + Time.time;
			// A random duration between x and y of the limits replaces the inspector value.
			lifeTime = Time.time + Random.Range(randomized_LifeTime_limits.x, randomized_LifeTime_limits.y);
			randomize = false; //Avoid changes from now on.
		}
		else lifeTime += Time.time;
		
		// Without onlyIfNotVisible the object may be destroyed right away. With it, it waits until
		// the renderer on this object stops being seen.
		ReadyToDestroy = !onlyIfNotVisible;
	}
	
	public virtual void OnBecameInvisible() 
	{
		if(onlyIfNotVisible) ReadyToDestroy = true;
	}
	
	public virtual void OnBecameVisible() 
	{
		if(onlyIfNotVisible) ReadyToDestroy = false;
	}

	public virtual void Update() 
	{
		// Both the time limit and the visibility condition must hold at the same time.
		if(Time.time > lifeTime && ReadyToDestroy) Destroy(gameObject);
	}
}
