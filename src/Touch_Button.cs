/*
 * Reports whether a touch is held inside a GUITexture's screen area, and enlarges the texture
 * while one is. Start turns the pixel inset into a zone in screen pixels. Update tracks the index
 * of one touch inside that zone, which isTouched reports.
 */
using System;
using UnityEngine;

[Serializable]
public class touch_Button : MonoBehaviour
{
	public Vector2 scaleOnTouch = new Vector2(150 , 150);
	public bool debugInfo ;
	private GUITexture gui ;
	private Rect touchZone ;
	private int touch_Id = -1;


	public virtual void  Start (){
	gui = (GUITexture) GetComponent( typeof(GUITexture));
	touchZone = gui.pixelInset;
	// The position is in viewport units: x 0.5 on an 800-pixel screen with an inset x of -50 gives
	// a zone starting at 350.
	touchZone.x += transform.position.x * Screen.width;
	touchZone.y += transform.position.y * Screen.height;
}

	public virtual void  Update (){
	int count = Input.touchCount;
	// Resetting the scale to zero hides the texture unless a touch inside the zone sets it again
	// below.
	gui.transform.localScale = new Vector3(0, 0, 0);
	if (count > 0)
	{
		// check if point is inside the control area
		Touch touch;
		// A new search runs only when no touch is tracked or the stored index no longer exists. If
		// several touches fall in the zone, the last index wins.
		if ((touch_Id < 0) || (touch_Id >= count))
		{
			// look for new touch occur in the area (only if no other touch attached already)
			for (var i = 0 ; i < count; i++)
			{
				touch = Input.GetTouch(i);
				if (touchZone.Contains(touch.position))
				{
					gui.transform.localScale = new Vector3(scaleOnTouch.x, scaleOnTouch.y, 0);
					touch_Id = i;
				}
			}
		}
		else
		{
			touch = Input.GetTouch(touch_Id);
			if (!touchZone.Contains(touch.position) || (touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled))
				touch_Id = -1;
			else
				gui.transform.localScale = new Vector3(scaleOnTouch.x, scaleOnTouch.y, 0);
		}
	}
	else
		touch_Id = -1;
}

	public virtual void  OnGUI (){
	if (debugInfo)
	{
		GUI.Label(new Rect(touchZone.x, Screen.height - touchZone.center.y, 150, 25), "Touch ID: " + touch_Id);
		GUI.Label(new Rect(touchZone.x, Screen.height - touchZone.center.y + 25, 150, 25), "Is touched: " + isTouched());
	}
}

	public virtual bool isTouched (){
	return (touch_Id >= 0);
}
}
