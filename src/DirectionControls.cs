/*
 * Gathers player input into one 2D direction and a set of button states. InputManager.Update reads
 * the direction from the mouse, keys, joystick axes, a touch_Stick or an Accelerometer_control,
 * chosen by inputType. It then refreshes every ButtonControls entry from that entry's sources.
 * Start must run first to replace AutoChoosing, because Update has no case for it.
 */
using System;
using UnityEngine;



[Serializable]
public class KeyboardDirectionControls
{
	public KeyCode forward = KeyCode.W ;
	public KeyCode backward = KeyCode.S ;
	public KeyCode left = KeyCode.A ;
	public KeyCode right = KeyCode.D ;
}

[Serializable]
public class DirectionControls {
    [Serializable]
	public enum InputTypes
	{
		AutoChoosing, // use this to change inputType at Start (for gamepad first)
		Mouse,
		Keyboard,
		Joystick,
		TouchStick,
		Touching,
		Accelerometer
	}

	public KeyboardDirectionControls keyboard ;
	public touch_Stick touch_stick ;
	public Accelerometer_control accelerometer ;
	public InputTypes inputType = InputTypes.AutoChoosing ;
}

[Serializable]
public class ButtonControls
{
	public String caption ;
	public KeyCode keyboard ;
	public KeyCode gamepad ;
	public touch_Button touch ;
	public int mouse = -1 ;
	private bool pressed = false;


// functions to get and control state on specific frame
	public virtual bool isPressed () {
		return pressed;
	}

	/// <summary>
	/// InputManager.Update sets this each frame, so isPressed reflects only the latest Update.
	/// </summary>
	public virtual void Pressed( bool state) {
		pressed = state;
	}

}

[Serializable]
public class InputManager : MonoBehaviour
{
	public DirectionControls directionControl ;
	public ButtonControls[] buttonsControl ;
	private Vector2 direction = Vector2.zero;
	private bool anyButtonPressed = false;


	public virtual void  Start (){
	// A joystick wins when any joystick name is reported, then an assigned touch stick; Touching
	// is the fallback.
	if (directionControl.inputType == DirectionControls.InputTypes.AutoChoosing)
	{
		if (Input.GetJoystickNames().Length > 0)
			directionControl.inputType = DirectionControls.InputTypes.Joystick;
		else if (directionControl.touch_stick)
			directionControl.inputType = DirectionControls.InputTypes.TouchStick;
		else
			directionControl.inputType = DirectionControls.InputTypes.Touching;
	}
}

	public virtual void  Update (){
	Vector3 mousePos;
	
	
	// calculate Direction
	switch(directionControl.inputType)
	{
		case DirectionControls.InputTypes.Touching :
		case DirectionControls.InputTypes.Mouse :
			mousePos = Input.mousePosition;
			// This is the offset from the screen centre as a fraction of half the screen. With
			// width 800 and mouse x 600, (400 - 600) / 400 = -0.5, which is negated to 0.5; points
			// beyond the edge clamp to ±1.
			direction.x = -Mathf.Clamp((Screen.width * .5f - mousePos.x) / (Screen.width * .5f), -1f, 1f);
			direction.y = -Mathf.Clamp((Screen.height * .5f - mousePos.y) / (Screen.height * .5f), -1f, 1f);
			break;
		
		case DirectionControls.InputTypes.Keyboard :
			// Only the first held key in this order counts each frame. The axis ramps by
			// deltaTime, so going from 0 to 1 takes about a second, and the value stays put when
			// the keys are released.
			if (Input.GetKey(directionControl.keyboard.forward))
				direction.y = Mathf.Clamp(direction.y + Time.deltaTime, -1f, 1f);
			else if (Input.GetKey(directionControl.keyboard.backward))
				direction.y = Mathf.Clamp(direction.y - Time.deltaTime, -1f, 1f);
			else if (Input.GetKey(directionControl.keyboard.left))
				direction.x = Mathf.Clamp(direction.x - Time.deltaTime, -1f, 1f);
			else if (Input.GetKey(directionControl.keyboard.right))
				direction.x = Mathf.Clamp(direction.x + Time.deltaTime, -1f, 1f);
			break;
		
		case DirectionControls.InputTypes.Joystick :
			if (Input.GetJoystickNames().Length > 0)
			{
				direction.y = Input.GetAxisRaw("Vertical");
				direction.x = Input.GetAxisRaw("Horizontal");
			}
			break;
		
		case DirectionControls.InputTypes.TouchStick :
			if (directionControl.touch_stick)
				direction = directionControl.touch_stick.position;
			break;
		case DirectionControls.InputTypes.Accelerometer :
			if (directionControl.accelerometer)
				direction = new Vector2(directionControl.accelerometer.GetDirection().y, directionControl.accelerometer.GetDirection().x);
			break;
	}
	
	anyButtonPressed = false;
	if (buttonsControl.Length > 0)
	{
		for (var i = 0 ; i < buttonsControl.Length; i++)
		{
			if (!buttonsControl[i].touch)
				Debug.Log("Looks like there is no 'touch' object with index " + i + " in obuttonsControl array in Input manager script of " + gameObject.name);
			// A missing touch button is skipped by the && check, so the keyboard and mouse still
			// work for that entry.
			buttonsControl[i].Pressed ((buttonsControl[i].touch && buttonsControl[i].touch.isTouched ()) || Input.GetKey(buttonsControl[i].keyboard) || Input.GetMouseButton(buttonsControl[i].mouse));
			// The gamepad key counts only while a joystick is connected and Joystick is the input
			// type.
			if (Input.GetJoystickNames().Length > 0 && directionControl.inputType == DirectionControls.InputTypes.Joystick)
				buttonsControl[i].Pressed (buttonsControl[i].isPressed () || Input.GetKey(buttonsControl[i].gamepad));
			if (buttonsControl[i].isPressed ())
				anyButtonPressed = true;
		}
	}
}

	public virtual bool isAnyButtonPressed (){
	return anyButtonPressed;
}

	public virtual Vector2 GetDirection (){
	return direction;
}
}
