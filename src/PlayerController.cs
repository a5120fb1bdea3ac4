/*
 * Turns InputManager input into actions for a PlayerDirector and moves a cursor object that marks
 * where the player aims. Stick mode places the cursor where the stick direction, projected from
 * the screen, meets the player's ground plane. FPS mode keeps the cursor one unit from the player,
 * either along the pressed direction or along its facing. Point-and-click mode places the cursor
 * on a press and sends the tagged action once the path finder stops moving. Actions come from the
 * actions array, chosen by ActionTypes or by the tag of the object under the cursor, and the first
 * match wins.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerController : MonoBehaviour
{
	// Indexes actions, so its order is the order of the actions array.
	public enum ActionID
	{
		IDLE, RUN, ATTACK, DANCE_1, DANCE_2, DIE, TAKE_DAMAGE
	}


	public  InputManager inputManager;

	public PlayerCursor gameCursor;

	public PlayerDirector playerDirector;

	public Action[] actions;

	public bool FPSInput;

	public bool pointAndClickInput;

	public Player_PathFinding pathFinding;

	private  Vector2 direction;

	private bool requested;

	private Vector3 directionFPS;

	private bool inMove;

	public virtual void  Start()
	{
		playerDirector.gameCursor = gameCursor;
		directionFPS = Vector3.forward;
	}

	public virtual Vector2 GetScreenPosition()
	{
		// A direction of -1 maps to one screen edge and +1 to the other: on 800x600, (0.5, -1)
		// gives (400+200, 300-300) = (600, 0).
		return new Vector2
		{
			x = Screen.width / 2f + direction.x * Screen.width / 2f,
			y = Screen.height / 2f + direction.y * Screen.height / 2f
		};
	}

	public virtual Vector3 ScreenPositionToGameCursor()
	{
		Ray ray = Camera.main.ScreenPointToRay(GetScreenPosition());
		// Uses a horizontal plane through the player. A ray parallel to it, or one that meets it
		// behind the camera, gives Vector3.zero.
		Plane plane = new Plane(Vector3.up, transform.position);
		float distance;
		if (!plane.Raycast(ray, out distance))
		{
			return Vector3.zero;
		}
		return ray.GetPoint(distance);
	}

	public virtual void  Update()
	{
		if (inputManager)
		{
			direction = inputManager.GetDirection();
			if (gameCursor)
			{
				if (!pointAndClickInput && !FPSInput)
				{
					gameCursor.gameObject.transform.position = ScreenPositionToGameCursor();
				}
				else if (FPSInput)
				{
					if (inMove)
					{
						// This uses directionFPS from the previous frame, because it is rebuilt
						// further down.
						gameCursor.gameObject.transform.position = transform.position + directionFPS;
					}
					else
					{
						gameCursor.gameObject.transform.position = transform.position + transform.forward;
					}
				}
			}
			else
			{
				Debug.Log("ERROR: please assign GameObject to 'gameCursor' property of " + inputManager.name);
			}
			if (inputManager.isAnyButtonPressed())
			{
				if (pointAndClickInput)
				{
					if (inputManager.buttonsControl[0].isPressed())
					{
						gameCursor.gameObject.transform.position = ScreenPositionToGameCursor();
						requested = true;
					}
				}
				else
				{
					if (inputManager.buttonsControl[0].isPressed())
					{
						// The first button acts on whatever the cursor overlaps. The "null" tag
						// that PlayerCursor returns for nothing matches no action.
						RequestActionByTag(this.gameCursor.GetTriggeredObjectTag());
					}
					// Rebuilt from the stick signs only, so a diagonal gives length about 1.41.
					// Movement needs the cursor to be more than 0.1 units from the player.
					directionFPS = Vector3.zero;
					inMove = false;
					if (direction.y > 0 && Vector3.Distance(gameCursor.transform.position, transform.position) > 0.1f)
					{
						directionFPS += Vector3.forward;
						inMove = true;
					}
					if (direction.y < 0 && Vector3.Distance(gameCursor.transform.position, transform.position) > 0.1f)
					{
						directionFPS += Vector3.back;
						inMove = true;
					}
					if (direction.x < 0 && Vector3.Distance(gameCursor.transform.position, transform.position) > 0.1f)
					{
						directionFPS += Vector3.left;
						inMove = true;
					}
					if (direction.x > 0 && Vector3.Distance(gameCursor.transform.position, transform.position) > 0.1f)
					{
						directionFPS += Vector3.right;
						inMove = true;
					}
					if (inMove) RequestActionByID(ActionTypes.Move);
				}
			}
			else
			{
				// Idle is requested every frame with no button held. In point-and-click mode the
				// Move request below follows it in the same frame while the path finder is moving.
				RequestActionByID(ActionTypes.Idle);
			}
		}
		if (pointAndClickInput)
		{
			// While the player walks to the clicked point, Move keeps being requested and the
			// tagged action waits, because requested stays set until arrival.
			if (pathFinding.inMove)
			{
				RequestActionByID(ActionTypes.Move);
				return;
			}
			if (requested)
			{
				RequestActionByTag(this.gameCursor.GetTriggeredObjectTag());
				requested = false;
			}
		}
	}

	/// <summary>
	/// Only the first action whose actionType matches is sent; none is sent if nothing matches.
	/// </summary>
	public virtual void  RequestActionByID(ActionTypes actionID)
	{
		for (int i = 0; i < actions.Length; i++)
		{
			if (actions[i].actionType == actionID)
			{
				playerDirector.ManageAction(actions[i]);
				break;
			}
		}
	}

	public virtual void  RequestActionByTag(string triggeredObjectTag)
	{
		// "null" is the literal that PlayerCursor returns when it overlaps nothing.
		if (triggeredObjectTag != "null")
		{
			for (int i = 0; i < actions.Length; i++)
			{
				if (actions[i].triggeredObjectTag == triggeredObjectTag)
				{
					playerDirector.ManageAction(actions[i]);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns 0 both for a match at index 0 and for no match.
	/// </summary>
	public virtual int GetActionIndexByID(ActionTypes actionID)
	{
		for (int i = 0; i < actions.Length; i++)
		{
			if (actions[i].actionType == actionID)
			{
				return i;
			}
		}
		return 0;
	}

	public virtual int GetActionIndexByTag(string triggeredObjectTag)
	{
		if (triggeredObjectTag != "null")
		{
			for (int i = 0; i < actions.Length; i++)
			{
				if (actions[i].triggeredObjectTag == triggeredObjectTag)
				{
					return i;
				}
			}
		}
		return 0;
	}

	public virtual Action GetActionByID(ActionTypes actionID)
	{
		for (int i = 0; i < actions.Length; i++)
		{
			if (actions[i].actionType == actionID)
			{
				return actions[i];
			}
		}
		// Falls back to the first action; an empty array throws IndexOutOfRangeException here.
		return actions[0];
	}

	public virtual Action GetActionByTag(string triggeredObjectTag)
	{
		if (triggeredObjectTag != "null")
		{
			for (int i = 0; i < actions.Length; i++)
			{
				if (actions[i].triggeredObjectTag == triggeredObjectTag)
				{
					return actions[i];
				}
			}
		}
		return actions[0];
	}
}
