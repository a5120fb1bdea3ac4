using UnityEngine;

/// <summary>
/// A menu window: while enabled it draws its elements. A clicked button becomes the window's action
/// and is handed to its MenuManager.
/// </summary>
public class MenuWindow : MonoBehaviour
{
	public MenuElement[] Elements;

	private MenuManager parent;
	private MenuAction action;
	private float actionParameter;

	public virtual void SetParent(MenuManager manager)
	{
		parent = manager;
	}

	public virtual MenuAction GetAction()
	{
		return action;
	}

	public virtual void SetAction(MenuAction newAction)
	{
		action = newAction;
	}

	public virtual float GetActionParameter()
	{
		return actionParameter;
	}

	public virtual void OnGUI()
	{
		for (int i = 0; i < Elements.Length; i++)
		{
			if (!Elements[i].isButton)
				GUI.Label(Elements[i].rect, Elements[i].caption);
			else if (GUI.Button(Elements[i].rect, Elements[i].caption))
			{
				action = Elements[i].action;
				actionParameter = Elements[i].actionParameter;
				// The manager reads its windows only once an action is set on it.
				if (parent)
					parent.SetAction(action);
			}
		}
	}
}
