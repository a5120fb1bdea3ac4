using System;
// MenuManagerScript
// Attach to the empty GameObject.
// This script manages all menu windows, their actions and parameters.

// Place this script as a GameObject in your scene 
// with your windows in the windows array. You can set this up in 
// the Inspector.
[Serializable]
public class MenuManager : UnityEngine.MonoBehaviour
{
    public MenuWindow[] windows;
    public int activeWindow;
    private MenuAction actionToPerform;
    // This variable should have a reference to lastActive window-gameObject
    // You should never assign it directly through outside script, just invoke appropriate function/s
    private int lastActive;

    public MenuManager()
    {
        // -1 means no window has reported an action yet.
        lastActive = -1;
    }

    // Start() will run as soon as the script is active
    public virtual void Start()
    {
        // With an empty array nothing is set up and no window is enabled.
        if (windows.Length > 0)
        {
            // All windows are disabled first so that only activeWindow is left enabled afterwards.
            for (int i = 0; i < windows.Length; i++)
            {
                // Assign manager to each window
                windows[i].SetParent(this);
                // Disable the window
                windows[i].enabled = false;
            }
            // Enable active window
            windows[activeWindow].enabled = true;
        }
    }

    // Called once per frame
    // Check for input if there is an action to perform
    public virtual void Update()
    {
        // Window actions are only read once some caller has set a non-none action on the manager.
        if (actionToPerform != MenuAction.none)
        {
            if (windows.Length > 0)
            {
                // Check each window its action and determine which window is active window (last window with performed action.)
                for (int i = 0; i < windows.Length; i++)
                {
                    // The lowest index with a pending action wins. Its action replaces the
                    // manager's and is cleared on the window so it runs once.
                    if (windows[i].GetAction() != MenuAction.none)
                    {
                        actionToPerform = windows[i].GetAction();
                        windows[i].SetAction(MenuAction.none);
                        lastActive = i;
                        break;
                    }
                }
            }
            float targetWin = 0;
            // Perform action
            if (actionToPerform == MenuAction.close)
            {
                windows[lastActive].enabled = false;
            }
            else if (actionToPerform == MenuAction.close_GoToWindow)
            {
                // The parameter is a float and the cast truncates it, so 2.7 opens window 2.
                targetWin = windows[lastActive].GetActionParameter();
                // The source is disabled before the target is enabled, so a window that targets
                // itself ends up enabled.
                windows[lastActive].enabled = false;
                if (windows.Length > targetWin)
                {
                    windows[(int)targetWin].enabled = true;
                    activeWindow = (int)targetWin;
                }
            }
            else if (actionToPerform == MenuAction.GoToWindow)
            {
                // Unlike close_GoToWindow, the source window stays enabled.
                targetWin = windows[lastActive].GetActionParameter();
                if (windows.Length > targetWin)
                {
                    windows[(int)targetWin].enabled = true;
                    activeWindow = (int)targetWin;
                }
            }
            else if (actionToPerform == MenuAction.close_GoToNextWindow)
            {
                // Next and previous count from lastActive, not from activeWindow.
                windows[lastActive].enabled = false;
                if (windows.Length > lastActive + 1)
                {
                    windows[lastActive + 1].enabled = true;
                    activeWindow = lastActive + 1;
                }
            }
            else if (actionToPerform == MenuAction.close_GoToPreviousWindow)
            {
                windows[lastActive].enabled = false;
                if (lastActive - 1 >= 0)
                {
                    windows[lastActive - 1].enabled = true;
                    activeWindow = lastActive - 1;
                }
            }
            else if (actionToPerform == MenuAction.GoToNextWindow)
            {
                if (windows.Length > lastActive + 1)
                {
                    windows[lastActive + 1].enabled = true;
                    activeWindow = lastActive + 1;
                }
            }
            else if (actionToPerform == MenuAction.GoToPreviousWindow)
            {
                if (lastActive - 1 >= 0)
                {
                    windows[lastActive - 1].enabled = true;
                    activeWindow = lastActive - 1;
                }
            }
            else if (actionToPerform == MenuAction.close_MenuManager)
            {
                if (windows.Length > 0)
                {
                    for (int i = 0; i < windows.Length; i++)
                    {
                        windows[i].enabled = false;
                    }
                }
                // Disabling the manager also runs OnDisable, which disables windows[activeWindow]
                // again.
                this.enabled = false;
            }
            // Cleared so each action is performed in one frame only.
            actionToPerform = MenuAction.none;
        }
    }

    // Called when script is active
    public virtual void OnEnable()
    {
        // Enable active window if active window has script
        if (windows.Length > activeWindow && windows[activeWindow])
        {
            // Unity calls OnEnable before Start, so Start afterwards disables the others and
            // re-enables this window.
            windows[activeWindow].enabled = true;
        }
    }

    // Called when script is disabled
    public virtual void OnDisable()
    {
        // Disable active window if there is active window
        if (windows.Length > activeWindow && windows[activeWindow])
        {
            windows[activeWindow].enabled = false;
        }
    }

    // Set an action that should be performed in the next Update frame
    public virtual void SetAction(MenuAction action)
    {
        // A later call before the next Update overwrites an earlier one.
        actionToPerform = action;
    }

    // Returns an action that should be performed
    public virtual MenuAction GetAction()
    {
        return actionToPerform;
    }
}
