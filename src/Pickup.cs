using System;
// generic item pickup
[Serializable]
public class Pickup : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject target;
    public bool autoCollect;
    public float activeDistance;
    public float speed;
    public float lifeTime;
    public string callFunction;
    public float sendValue;
    public UnityEngine.GameObject wreck;
    private float timeToDie;

    public Pickup()
    {
        activeDistance = 1f;
        speed = 15f;
        lifeTime = 15f;
    }

    public virtual void Start()
    {
        // The deadline is fixed here, so later changes to lifeTime do not move it.
        timeToDie = UnityEngine.Time.time + lifeTime;

        // allow pickup only if target is assigned
        if (!target)
        {
            // This also keeps Update and the contact handlers from using a missing target.
            autoCollect = false;
        }
    }

    public virtual void Update()
    {
        // Check distance between a pickup and target; once the target is
        // closer than activeDistance, move the pickup towards it
        if (autoCollect && UnityEngine.Vector3.Distance(transform.position, target.transform.position) < activeDistance)
        {
            transform.LookAt(target.transform.position);
            // After LookAt, local forward points at the target. At speed 15 and 60 fps that is
            // 0.25 units per frame.
            transform.Translate(UnityEngine.Vector3.forward * speed * UnityEngine.Time.deltaTime);
        }

        // lifetime, used only if lifetime is bigger than zero
        if (UnityEngine.Time.time > timeToDie && lifeTime > 0)
        {
            // Destroying also runs OnDisable, so an expired pickup leaves a wreck too.
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public virtual void OnTriggerEnter(UnityEngine.Collider collider)
    {
        // check target if there is assigned target
        if (autoCollect && collider.gameObject == target)
        {
            GatherPickup(target);
        }
    }

    public virtual void OnCollisionEnter(UnityEngine.Collision collision)
    {
        // check target if there is assigned target
        if (autoCollect && collision.gameObject == target)
        {
            GatherPickup(target);
        }
    }

    public virtual void GatherPickup(UnityEngine.GameObject gatherer)
    {
        // Call the named function in the gatherer's scripts and send the value; if no script has it, nothing happens.
        gatherer.BroadcastMessage(callFunction, sendValue, UnityEngine.SendMessageOptions.DontRequireReceiver);
        // Deactivated rather than destroyed. This stops further contacts and fires OnDisable,
        // which spawns the wreck.
        gameObject.SetActive(false);
    }

    public virtual void OnDisable()
    {
        if (wreck)
        {
            // Spawned at the pickup's last position and rotation whenever it is disabled.
            UnityEngine.Object.Instantiate(wreck, transform.position, transform.rotation);
        }
    }
}
