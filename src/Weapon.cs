/*
 * Deals damage by broadcasting ApplyDamage with damageValue to whatever enters its trigger.
 * Objects tagged like ignoreObject are skipped, and physics collisions with ignoreObject itself
 * are turned off at Start.
 */
using System;
using UnityEngine;

[Serializable]
public class Weapon : MonoBehaviour {
    public float damageValue;
    public float attackDistance = 1f;
    public GameObject ignoreObject;
    public GameObject weaponTrail;

    public virtual void Start() {
        if (ignoreObject) Physics.IgnoreCollision(ignoreObject.collider, collider);
    }

    public virtual void OnTriggerEnter(Collider other) {
        if (!ignoreObject || other.tag != ignoreObject.tag)
            other.gameObject.BroadcastMessage("ApplyDamage", damageValue, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Main() { }
}
