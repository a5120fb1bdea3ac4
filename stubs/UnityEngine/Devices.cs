// Stand-in for the engine (UnityEngine): time, input, screen, camera, sound, animation, GUI, saved
// settings and logging, with only the members that the scripts call. Not the engine itself. Device
// is the host's side of the input: the example and the tests set it before a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Escape, Space, A, D, E, R, S, W, JoystickButton0
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	/// <summary>
	/// The devices the host holds: keys, mouse, joystick axes, touches and tilt.
	/// </summary>
	public static class Device
	{
		public static Vector3 mousePosition, acceleration;
		public static string[] joystickNames = new string[0];
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly List<Touch> touches = new List<Touch>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		internal static readonly HashSet<int> buttons = new HashSet<int>(), buttonsDown = new HashSet<int>();

		public static void SetKey(KeyCode key, bool held)
		{
			if (held ? keys.Add(key) : keys.Remove(key))
				(held ? keysDown : keysUp).Add(key);
		}

		public static void SetMouseButton(int button, bool held)
		{
			if ((held ? buttons.Add(button) : buttons.Remove(button)) && held)
				buttonsDown.Add(button);
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			keysUp.Clear();
			buttonsDown.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			keys.Clear();
			buttons.Clear();
			axes.Clear();
			touches.Clear();
			joystickNames = new string[0];
			mousePosition = acceleration = Vector3.zero;
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition => Device.mousePosition;
		public static Vector3 acceleration => Device.acceleration;
		public static int touchCount => Device.touches.Count;
		public static bool anyKeyDown => Device.keysDown.Count > 0 || Device.buttonsDown.Count > 0;

		public static bool GetKey(KeyCode key) => Device.keys.Contains(key);

		public static bool GetKeyUp(KeyCode key) => Device.keysUp.Contains(key);

		public static bool GetMouseButton(int button) => Device.buttons.Contains(button);

		public static float GetAxisRaw(string axisName) => Device.axes.TryGetValue(axisName, out float v) ? v : 0;

		public static string[] GetJoystickNames() => Device.joystickNames;

		public static Touch GetTouch(int index) => Device.touches[index];
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>
		/// The enabled camera whose object is tagged MainCamera.
		/// </summary>
		public static Camera main => Host.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => (Camera)g.GetComponent(typeof(Camera))).FirstOrDefault(c => c && c.enabled);

		/// <summary>
		/// A ray from the camera through a screen pixel, counted from the bottom left.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * tan * aspect, (position.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[NonSerialized] float endTime = -1;

		public bool isPlaying => Time.time < endTime;

		public void Play() => endTime = clip ? Time.time + clip.length : -1;

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot)
				endTime = Math.Max(endTime, Time.time + oneShot.length);
		}
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public float speed = 1;
		internal AnimationClip clip;
	}

	/// <summary>
	/// Clips are cut from frame ranges at 30 frames a second; the playing one plays for its length.
	/// </summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		[NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] AnimationState playing;
		[NonSerialized] float playStart;

		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;

		public bool isPlaying => playing != null && Time.time < playStart + playing.clip.length / Math.Max(playing.speed, 0.0001f);

		public void AddClip(AnimationClip source, string newName, int firstFrame, int lastFrame, bool addLoopFrame = false) =>
			states[newName] = new AnimationState { clip = new AnimationClip { name = newName, length = (lastFrame - firstFrame + (addLoopFrame ? 1 : 0)) / 30f } };

		public AnimationClip GetClip(string name) => this[name]?.clip;

		public void CrossFade(string animation)
		{
			if (this[animation] == null)
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found");
			else
			{
				playing = this[animation];
				playStart = Time.time;
			}
		}
	}

	public class Texture : Object
	{
	}

	public class GUISkin : Object
	{
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	/// <summary>
	/// Draws nothing: what OnGUI drew in the last frame stays in drawn, text and rect, with y from the top.
	/// </summary>
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static GUISkin skin;
		public static readonly List<(Rect rect, string text)> drawn = new List<(Rect, string)>();
		static Vector2 origin;

		static Rect Place(Rect r, string text)
		{
			r.x += origin.x;
			r.y += origin.y;
			drawn.Add((r, text));
			return r;
		}

		public static void Label(Rect position, string text) => Place(position, text);

		public static void DrawTexture(Rect position, Texture image) => Place(position, image ? image.name : "");

		/// <summary>
		/// True in the frame mouse button 0 went down over it.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			Rect r = Place(position, text);
			Vector3 m = Input.mousePosition;
			return Device.buttonsDown.Contains(0) && r.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Place(clientRect, text);
			Vector2 outer = origin;
			origin = new Vector2(clientRect.x, clientRect.y);
			func(id);
			origin = outer;
			return clientRect;
		}

		public static void DragWindow(Rect position)
		{
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static void SetInt(string key, int value) => ints[key] = value;

		public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
	}

	/// <summary>
	/// Prints each message once, like a collapsed console; drawing calls draw nothing.
	/// </summary>
	public static class Debug
	{
		internal static readonly HashSet<string> seen = new HashSet<string>();

		public static void Log(object message) => Print("", message);

		public static void Log(object message, Object context) => Print("", message);

		public static void LogWarning(object message) => Print("warning: ", message);

		public static void LogError(object message) => Print("error: ", message);

		static void Print(string kind, object message)
		{
			if (seen.Add(kind + message))
				Console.Error.WriteLine(kind + message);
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}
	}
}
