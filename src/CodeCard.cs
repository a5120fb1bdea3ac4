/*
 * Lets a card holder lock or unlock a door whose trigger it is inside. The door is captured in
 * OnTriggerStay and then toggled by a key in Update, or unlocked on contact when no key is set. On
 * exit it may be locked again before the reference is dropped.
 */
using System;
using UnityEngine;

[Serializable]
public class CodeCard : MonoBehaviour {
    public int cardCode;
    public KeyCode applyByKey;
    public bool lockDoorOnExit = true;

    private DoorController doorController;

    public virtual void Update() {
        if (doorController && Input.GetKeyUp(applyByKey)) {
            if (doorController.locked) doorController.UnlockByCode(cardCode);
            else doorController.LockByCode(cardCode);
        }
    }

    public virtual void OnTriggerStay(Collider other) {
        // The search repeats on every stay frame until a door is found, then the stored door is
        // kept.
        if (!doorController) {
            doorController = (DoorController)other.gameObject.GetComponent(typeof(DoorController));
            if (doorController && applyByKey == KeyCode.None) doorController.UnlockByCode(cardCode);
        }
    }

    public virtual void OnTriggerExit(Collider other) {
        if (doorController) {
            if (lockDoorOnExit) doorController.LockByCode(cardCode);
            doorController = null;
        }
    }

    public virtual void Main() { }
}
