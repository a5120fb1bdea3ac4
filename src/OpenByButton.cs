using System;
// OpenByButtonScript
// Attach script to menu window GameObject.
// This script enables/disables menu window based on button pressed.
// Use this script to open/close menu on ESCAPE key, do pauses, etc..
// If MenuObject is not assigned, the script will try to get MenuWindow script from this GameObject.
[Serializable]
public class OpenByButton : UnityEngine.MonoBehaviour
{
    public MenuWindow MenuObject;
    public UnityEngine.KeyCode buttonCode;

    public OpenByButton()
    {
        // Default key; a value set in the Inspector replaces it.
        buttonCode = UnityEngine.KeyCode.Escape;
    }

    // Update() is called every frame if the script is enabled
    // At update check if there is an assigned MenuObject or there is a MenuWindow script attached to this GameObject
    public virtual void Update()
    {
        // GetKeyUp fires once on release, and input is still read while timeScale is 0.
        if (UnityEngine.Input.GetKeyUp(buttonCode))
        {
            // Toggle the pause.
            if (UnityEngine.Time.timeScale == 0)
            {
                // Any non-zero scale pauses, and unpausing always restores 1, not the scale in use
                // before.
                UnityEngine.Time.timeScale = 1;
            }
            else
            {
                UnityEngine.Time.timeScale = 0;
            }
            // The pause toggles even when no window is found. An assigned MenuObject takes
            // priority over a MenuWindow on this GameObject.
            if (MenuObject)
            {
                MenuObject.enabled = !MenuObject.enabled;
            }
            else
            {
                MenuWindow window = (MenuWindow)gameObject.GetComponent(typeof(MenuWindow));
                if (window)
                {
                    window.enabled = !window.enabled;
                }
                else
                {
                    UnityEngine.Debug.Log("Sorry but there no MenuWindow script attached to current object and no assigned to ", MenuObject);
                }
            }
        }
    }
}
