/*
 * On-screen touch stick built on a GUITexture. touchZone is the texture's pixel rectangle at the
 * transform's viewport position, and guiBoundary is an activeAreaSize box centred on it at start.
 * A touch landing in the zone is captured by index and drags the texture while it stays inside the
 * boundary. Leaving the zone or lifting the finger releases the touch and recentres the texture.
 * position reports the zone centre's offset from the boundary centre, where the boundary edge
 * equals 1.
 */
using UnityEngine;
using System;

[Serializable]
public class touch_Stick : MonoBehaviour
{

	public Vector2 position;

	public Vector2 activeAreaSize;

	public Vector2 scaleOnTouch;

	public bool debugInfo;

	private Rect guiBoundary;

	private GUITexture gui;

	private Rect touchZone;

	private int touch_Id=-1;

	public virtual void  Start()
	{
		gui = (GUITexture)gameObject.GetComponent(typeof(GUITexture));
		touchZone = gui.pixelInset;
		// The transform holds viewport coordinates, so scaling by screen size gives the zone's
		// pixel corner.
		touchZone.x = transform.position.x * Screen.width;
		touchZone.y = transform.position.y * Screen.height;
		guiBoundary.x = touchZone.center.x - activeAreaSize.x / 2f;
		guiBoundary.y = touchZone.center.y - activeAreaSize.y / 2f;
		guiBoundary.width = activeAreaSize.x;
		guiBoundary.height = activeAreaSize.y;
	}

	public virtual void  Update()
	{
		touchZone.x = transform.position.x * Screen.width;
		touchZone.y = transform.position.y * Screen.height;
		int touchCount = Input.touchCount;
		if (touchCount > 0)
		{
			Touch touch;
			// touch_Id indexes the current touches, so it is searched again when unset or when
			// fewer touches remain. If several touches fall in the zone, the last one found wins.
			if (touch_Id < 0 || touch_Id >= touchCount)
			{
				for (int i = 0; i < touchCount; i++)
				{
					touch = Input.GetTouch(i);
					if (touchZone.Contains(touch.position))
					{
						// Moves the texture's centre under the finger by subtracting half the zone
						// size, then converts to viewport units.
						gui.transform.position = new Vector2((touch.position.x - touchZone.width / 2f) / Screen.width, (touch.position.y - touchZone.height / 2f) / Screen.height);
						touch_Id = i;
					}
				}
			}
			else
			{
				touch = Input.GetTouch(touch_Id);
				if (!touchZone.Contains(touch.position) || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					touch_Id = - 1;
					gui.transform.position = new Vector2((guiBoundary.center.x - touchZone.width / 2f) / Screen.width, (guiBoundary.center.y - touchZone.height / 2f) / Screen.height);
					// Scale drops to zero on release and becomes scaleOnTouch while dragging
					// inside the boundary.
					gui.transform.localScale = new Vector3(0f, 0f, 0f);
				}
				else
				{
					if (guiBoundary.Contains(touch.position))
					{
						gui.transform.position = new Vector2((touch.position.x - touchZone.width / 2f) / Screen.width, (touch.position.y - touchZone.height / 2f) / Screen.height);
						gui.transform.localScale = new Vector3(scaleOnTouch.x, scaleOnTouch.y, 0f);
					}
				}
			}
			// For example, with a boundary 200 px wide and the zone centre dragged 50 px right of
			// the boundary centre, x is 50 / 100 = 0.5.
			position.x = - (guiBoundary.center.x - (touchZone.x + touchZone.width / 2f)) / (guiBoundary.width / 2f);
			position.y = - (guiBoundary.center.y - (touchZone.y + touchZone.height / 2f)) / (guiBoundary.height / 2f);
		}
		else
		{
			touch_Id = - 1;
			gui.transform.position = new Vector2((guiBoundary.center.x - touchZone.width / 2f) / Screen.width, (guiBoundary.center.y - touchZone.height / 2f) / Screen.height);
			gui.transform.localScale = new Vector3(0f, 0f, 0f);
		}
	}

	public virtual void  OnGUI()
	{
		if (debugInfo)
		{
			// GUI coordinates run downward, so the boundary's y is flipped against Screen.height.
			GUI.Label(new Rect(guiBoundary.center.x, Screen.height - guiBoundary.center.y, 150f, 25f), "Position: " + position.ToString());
			GUI.Label(new Rect(guiBoundary.center.x, Screen.height - guiBoundary.center.y + 20f, 150f, 25f), "Touch ID: " + touch_Id.ToString());
			GUI.Label(new Rect(guiBoundary.center.x, Screen.height - guiBoundary.center.y + 40f, 150f, 25f), "Is touched: " + isTouched());
		}
	}

	public virtual bool  isTouched()
	{
		return touch_Id >= 0;
	}
}
