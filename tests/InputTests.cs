/*
 * Checks how InputManager turns mouse, keys, joystick, touch stick or tilt into a 2D direction. It
 * also covers how ButtonControls report presses from key, mouse, touch and gamepad, and how
 * AutoChoosing settles on an input type. Manager builds a manager with an input type and buttons.
 * Control places a GUITexture-based touch control with a pixel inset. Input is fed through the
 * Device fields, and frames are stepped with Run.
 */
using UnityEngine;
using Xunit;

public class InputTests : Scene
{
	static InputManager Manager(DirectionControls.InputTypes type, params ButtonControls[] buttons)
	{
		InputManager input = Make("input").AddComponent<InputManager>();
		input.directionControl.inputType = type;
		input.buttonsControl = buttons;
		return input;
	}

	static T Control<T>(float x, float y, Rect inset) where T : Component
	{
		GameObject g = Make(typeof(T).Name);
		// GUITexture positions are in screen fractions, so 0.1 places the control near the lower
		// left corner and 0.5 places it at the centre.
		g.transform.position = new Vector3(x, y, 0);
		g.AddComponent<GUITexture>().pixelInset = inset;
		return g.AddComponent<T>();
	}

	/// <summary>
	/// Vector2.ToString rounds to one decimal, so every expected direction is compared at that
	/// precision.
	/// </summary>
	static string Direction(InputManager input) => input.GetDirection().ToString();

	[Fact]
	public void DirectionComesFromMouseKeysJoystickTouchStickAndTilt()
	{
		InputManager input = Manager(DirectionControls.InputTypes.Mouse);
		Device.mousePosition = new Vector3(600, 150, 0);
		Run(0.02f);
		Assert.Equal("(0.5, -0.5)", Direction(input));
		input.directionControl.inputType = DirectionControls.InputTypes.Keyboard;
		Device.SetKey(KeyCode.W, true);
		Device.SetKey(KeyCode.D, true);
		// Keyboard direction builds up over time, so after 0.4 s holding W and D it reads (0.5,
		// -0.1) rather than full values.
		Run(0.4f);
		Assert.Equal("(0.5, -0.1)", Direction(input));
		input.directionControl.inputType = DirectionControls.InputTypes.Joystick;
		// A joystick name must be present for the joystick branch, which then reports the axes as
		// set: (-1, 0.3).
		Device.joystickNames = new[] { "pad" };
		Device.axes["Horizontal"] = -1;
		Device.axes["Vertical"] = 0.3f;
		Run(0.02f);
		Assert.Equal("(-1.0, 0.3)", Direction(input));
		touch_Stick stick = Control<touch_Stick>(0.1f, 0.1f, new Rect(0, 0, 50, 50));
		stick.activeAreaSize = new Vector2(200, 200);
		input.directionControl.touch_stick = stick;
		input.directionControl.inputType = DirectionControls.InputTypes.TouchStick;
		// A moving touch inside the stick's 200 by 200 active area must steer the direction to
		// (0.2, 0.1).
		Device.touches.Add(new Touch { position = new Vector2(125, 95), phase = TouchPhase.Moved });
		Run(0.1f);
		Assert.Equal("(0.2, 0.1)", Direction(input));
		Accelerometer_control tilt = Make("tilt").AddComponent<Accelerometer_control>();
		input.directionControl.accelerometer = tilt;
		input.directionControl.inputType = DirectionControls.InputTypes.Accelerometer;
		// One frame runs before the tilt is set. After a second of tilt (0.6, 0.3), only the shape
		// of the result is checked: y above 0.1 and exactly twice x.
		Run(0.02f);
		Device.acceleration = new Vector3(0.6f, 0.3f, 0);
		Run(1f);
		Assert.True(input.GetDirection().y > 0.1f && input.GetDirection().x * 2 == input.GetDirection().y);
	}

	[Fact]
	public void ButtonsPressFromKeyMouseTouchAndGamepad()
	{
		// Both buttons share one touch control at the screen centre, so the single touch at (450,
		// 350) must press both.
		touch_Button touch = Control<touch_Button>(0.5f, 0.5f, new Rect(0, 0, 100, 100));
		ButtonControls key = new ButtonControls { keyboard = KeyCode.Space, touch = touch };
		ButtonControls mouse = new ButtonControls { mouse = 1, touch = touch };
		InputManager input = Manager(DirectionControls.InputTypes.Mouse, key, mouse);
		Run(0.02f);
		Assert.False(input.isAnyButtonPressed());
		Device.SetKey(KeyCode.Space, true);
		Device.SetMouseButton(1, true);
		Run(0.02f);
		Assert.True(key.isPressed() && mouse.isPressed());
		Device.SetKey(KeyCode.Space, false);
		Device.SetMouseButton(1, false);
		Device.touches.Add(new Touch { position = new Vector2(450, 350) });
		Run(0.04f);
		Assert.True(key.isPressed() && mouse.isPressed());
		Device.touches.Clear();
		Device.joystickNames = new[] { "pad" };
		input.directionControl.inputType = DirectionControls.InputTypes.Joystick;
		// In Joystick mode with a gamepad key set, the key button must answer JoystickButton0. The
		// mouse button reads unpressed until the mouse is down again.
		key.gamepad = KeyCode.JoystickButton0;
		Device.SetKey(KeyCode.JoystickButton0, true);
		Run(0.04f);
		Assert.True(key.isPressed());
		Assert.False(mouse.isPressed());
		Device.SetMouseButton(1, true);
		Run(0.02f);
		Assert.True(mouse.isPressed());
	}

	[Fact]
	public void AutoChoosingTakesAJoystickThenATouchStickThenTouching()
	{
		// The first two managers choose on the frame before any joystick exists: touching has no
		// stick and gets Touching, and stick gets TouchStick. The pad manager is created after a
		// joystick name appears and must pick Joystick, even with a stick. The earlier two must
		// keep their choices.
		InputManager touching = Manager(DirectionControls.InputTypes.AutoChoosing);
		InputManager stick = Manager(DirectionControls.InputTypes.AutoChoosing);
		stick.directionControl.touch_stick = Control<touch_Stick>(0.1f, 0.1f, new Rect(0, 0, 50, 50));
		Run(0.02f);
		Device.joystickNames = new[] { "pad" };
		InputManager pad = Manager(DirectionControls.InputTypes.AutoChoosing);
		pad.directionControl.touch_stick = stick.directionControl.touch_stick;
		Run(0.02f);
		Assert.Equal(DirectionControls.InputTypes.Touching, touching.directionControl.inputType);
		Assert.Equal(DirectionControls.InputTypes.TouchStick, stick.directionControl.inputType);
		Assert.Equal(DirectionControls.InputTypes.Joystick, pad.directionControl.inputType);
	}
}
