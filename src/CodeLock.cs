/*
 * Shows a keypad window that lets the assigned player type a numeric code to unlock a door.
 * Trigger enter and exit track whether that player is close. Update toggles the window by key, or
 * entering opens it at once when no key is set. Digits add up into one number that ENTER hands to
 * the door.
 */
using System;
using UnityEngine;

[Serializable]
public class CodeLock : MonoBehaviour {
    public DoorController doorController;
    public GameObject playerObject;
    public KeyCode applyByKey;

    private bool isVisible;
    private bool inTrigger;
    /// <summary>
    /// Position and size of the keypad; GUI.Window returns it updated after a drag.
    /// </summary>
    private Rect windowRect = new Rect(20, 20, 150, 240);

    /// <summary>
    /// The digits typed so far, as one number: pressing 4 then 2 turns 0 into 4 and then 42, so
    /// leading zeros are lost.
    /// </summary>
    private long code;

    public virtual void Start() {
        if (!playerObject) Debug.LogWarning("Player object should breassigned in component CodeLock of " + gameObject.name);
        if (!doorController) doorController = (DoorController)gameObject.GetComponent(typeof(DoorController));
        if (!doorController) Debug.LogWarning("Player object should breassigned in component CodeLock of " + gameObject.name);
    }

    public virtual void Update() {
        // The window only toggles while the player is inside the trigger.
        if (doorController && Input.GetKeyUp(applyByKey) && inTrigger) {
            isVisible = !isVisible;
        }
    }

    public virtual void OnTriggerEnter(Collider other) {
        if (other.gameObject == playerObject) {
            inTrigger = true;
            if (applyByKey == KeyCode.None) isVisible = true;
        }
    }

    public virtual void OnTriggerExit(Collider other) {
        if (other.gameObject == playerObject) {
            inTrigger = false;
            isVisible = false;
        }
    }

    public virtual void OnGUI() {
        if (isVisible)
            windowRect = GUI.Window(0, windowRect, DoMyWindow, "ENTER CODE");
    }

    /// <summary>
    /// Draws the keypad on each GUI pass; each digit button multiplies the code by ten and adds its
    /// digit.
    /// </summary>
    public virtual void DoMyWindow(int windowID) {
        if (GUI.Button(new Rect(10, 60, 40, 40), "1")) {
            code *= 10; code += 1;
        }
        if (GUI.Button(new Rect(55, 60, 40, 40), "2")) {
            code *= 10; code += 2;
        }
        if (GUI.Button(new Rect(100, 60, 40, 40), "3")) {
            code *= 10; code += 3;
        }
        if (GUI.Button(new Rect(10, 105, 40, 40), "4")) {
            code *= 10; code += 4;
        }
        if (GUI.Button(new Rect(55, 105, 40, 40), "5")) {
            code *= 10; code += 5;
        }
        if (GUI.Button(new Rect(100, 105, 40, 40), "6")) {
            code *= 10; code += 6;
        }
        if (GUI.Button(new Rect(10, 150, 40, 40), "7")) {
            code *= 10; code += 7;
        }
        if (GUI.Button(new Rect(55, 150, 40, 40), "8")) {
            code *= 10; code += 8;
        }
        if (GUI.Button(new Rect(100, 150, 40, 40), "9")) {
            code *= 10; code += 9;
        }
        if (GUI.Button(new Rect(10, 195, 62, 40), "0")) {
            code *= 10;
        }
        if (GUI.Button(new Rect(77, 195, 62, 40), "ENTER")) {
            if (doorController) {
                // Unlocking is only tried if the door is still locked.
                if (doorController.locked) doorController.UnlockByCode((int)code);
                // If the door stays locked the entry is cleared for a new try; otherwise the
                // window closes.
                if (doorController.locked) code = 0;
                else isVisible = false;
            }
        }
        // A tenth digit pushes the value past 999999999 and resets it to 0, which keeps it inside
        // int range for the cast on ENTER.
        if (code > 999999999) code = 0;
        GUI.Label(new Rect(10, 30, 140, 30), code.ToString());
        // Only the top 20 pixels of the window act as a drag handle.
        GUI.DragWindow(new Rect(0, 0, 10000, 20));
    }

    public virtual void Main() { }
}
