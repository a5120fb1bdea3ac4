/*
 * Releases pooled pickups by moving them to this holder's position plus positionShift. Update
 * fires an emission once startEmitOnTime passes: repeatedly every timer seconds in byTimer mode,
 * otherwise once after Open or a collision sets emitting. In onDestruction mode, damage that uses
 * up life destroys the holder, and OnDestroy then emits unless the application is quitting. Items
 * go out one per event in pool order, all at once, or at random indices.
 */
using System;
using UnityEngine;

[Serializable]
public class PickupHolder : MonoBehaviour
{
	public PoolManager pool = null;
        
	public EmittingType emittingCondition;
        
	public bool justOnePerEvent;
        
	public Vector3 positionShift;
        
	public float timer;
        
	public  bool locked;
        
	/// <summary>
	/// The default of -1 keeps ApplyDamage from ever destroying the holder.
	/// </summary>
	public  float life = -1f;
        
	public GameObject wreck;
        
	public bool randomEmittingOrder;
        
	private bool isEmpty;
        
	private bool emitting;
        
	private float startEmitOnTime;
        
	private int emitNextIndex;
        
	/// <summary>
	/// Set on quit so that objects destroyed during shutdown emit nothing and spawn no wreck.
	/// </summary>
	private bool AppClose;
        
	public virtual void Start()
	{
		startEmitOnTime = Time.time + timer;
		if (!pool)
		{
			pool = (PoolManager) gameObject.GetComponent(typeof(PoolManager));
		}
	}
        
	public virtual void OnApplicationQuit()
	{
		AppClose = true;
	}
        
	public virtual void Update()
	{
		if (!isEmpty)
		{
			if (emittingCondition == EmittingType.byTimer || emitting)
			{
				if (startEmitOnTime < Time.time)
				{
					EmittPickups();
					emitting = false;
					startEmitOnTime = Time.time + timer;
				}
			}
		}
	}
        
	public virtual void Locked(bool state)
	{
		locked = state;
	}
        
	public virtual void EmittPickups()
	{
		GameObject item = null;
		var count = pool.Pool.length;
		if (!isEmpty)
		{
			if (!randomEmittingOrder)
			{
				if (justOnePerEvent)
				{
					item = pool.GetObjectByID(emitNextIndex);
					if (item)
					{
						item.transform.position = transform.position + positionShift;
					}
					// With a pool of 3, successive events emit indices 0, 1 and 2, and the third
					// marks the holder empty.
					if (emitNextIndex < pool.Pool.length - 1)
					{
						emitNextIndex++;
					}
					else
					{
						isEmpty = true;
					}
				}
				else
				{
					// Asks for each pooled item once. The count comes from the pool length read
					// before the loop.
					for (var i = 0; i < count; i++)
					{
						item = pool.GetObjectByID(i);
						if (item)
						{
							item.transform.position = transform.position + positionShift;
						}
					}
					isEmpty = true;
				}
			}
			else
			{
				// Random.Range with ints excludes count, giving 0 to count - 1; this mode never
				// marks the holder empty, so items may repeat.
				emitNextIndex = UnityEngine.Random.Range(0, count);
				item = pool.GetObjectByID(emitNextIndex);
				if (item)
				{
					item.transform.position = transform.position + positionShift;
				}
			}
		}
	}
        
	public virtual void OnDestroy()
	{
		if (!AppClose && emittingCondition == EmittingType.onDestruction)
		{
			EmittPickups();
			if (wreck)
			{
				var wreckObject = (GameObject) Instantiate(wreck, transform.position, transform.rotation);
				wreckObject.SetActiveRecursively(true);
			}
		}
	}
        
	public virtual void Open()
	{
		// While locked, Open does nothing; Locked sets this flag.
		if (!locked)
		{
			startEmitOnTime = Time.time + timer;
			emitting = true;
		}
	}
        
	public virtual void OnCollisionEnter(Collision collision)
	{
		if (emittingCondition == EmittingType.onCollision)
		{
			startEmitOnTime = Time.time + timer;
			emitting = true;
		}
	}
        
	public virtual void ApplyDamage(float amount)
	{
		if (life > 0f)
		{
			life -= amount;
			if (emittingCondition == EmittingType.onDestruction && life <= 0f)
			{
				Destroy(gameObject);
			}
		}
	}
        
	public virtual void Main()
	{
	}
}
