// Stand-in for the engine (UnityEngine): objects, components and transforms, with only the members
// that the scripts call. Not the engine itself; Host.cs steps its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public enum Space
	{
		World,
		Self
	}

	public class WaitForEndOfFrame
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	/// <summary>
	/// A destroyed object is false as a bool and equals null.
	/// </summary>
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public virtual string name
		{
			get => objectName;
			set => objectName = value;
		}

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static void Destroy(Object obj) => Destroy(obj, 0);

		/// <summary>
		/// Takes effect at the end of the frame in which the delay has passed.
		/// </summary>
		public static void Destroy(Object obj, float delay)
		{
			if (obj)
				Host.pending.Add((obj, Time.time + delay));
		}

		/// <summary>
		/// Only a GameObject can be copied here, and a component passed in fails the cast. Unity
		/// clones the component's GameObject and returns the matching component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Copy((GameObject)original, position, rotation);
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool selfActive = true;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { owner = this });
			Host.objects.Add(this);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public bool activeSelf => selfActive;
		internal bool activeInHierarchy => selfActive && !destroyed && (!transform.parentTransform || transform.parentTransform.gameObject.activeInHierarchy);

		public bool active
		{
			get => activeInHierarchy;
			set => SetActive(value);
		}

		public Collider collider => (Collider)GetComponent(typeof(Collider));
		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
		public Animation animation => (Animation)GetComponent(typeof(Animation));
		public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));

		internal IEnumerable<GameObject> Hierarchy() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Hierarchy()));

		public void SetActive(bool value) => Host.Change(this, () => selfActive = value);

		public void SetActiveRecursively(bool value) => Host.Change(this, () =>
		{
			foreach (GameObject g in Hierarchy())
				g.selfActive = value;
		});

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

		/// <summary>
		/// Fills empty public fields as the editor does, then runs Awake and OnEnable when active.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T));
			Host.Defaults(component, 0);
			component.owner = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
				Host.Refresh(behaviour, false);
			return component;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Host.Send(new[] { this }, methodName, value, options);

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Host.Send(Hierarchy(), methodName, value, options);

		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;

		public string tag
		{
			get => owner.tag;
			set => owner.tag = value;
		}

		public override string name
		{
			get => owner.name;
			set => owner.name = value;
		}

		public Collider collider => owner.collider;
		public Rigidbody rigidbody => owner.rigidbody;
		public Animation animation => owner.animation;
		public AudioSource audio => owner.audio;

		public Component GetComponent(Type type) => owner.GetComponent(type);

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.SendMessage(methodName, value, options);

		public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, options);

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.BroadcastMessage(methodName, value, options);

		public void BroadcastMessage(string methodName, SendMessageOptions options) => owner.BroadcastMessage(methodName, options);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				bool was = isActiveAndEnabled;
				isEnabled = value;
				if (this is MonoBehaviour behaviour)
					Host.Refresh(behaviour, was);
			}
		}

		internal bool isActiveAndEnabled => isEnabled && !destroyed && owner.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		/// <summary>
		/// This returns nothing, whereas Unity returns a Coroutine that can be stopped or yielded
		/// on.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Host.Advance(this, routine);
	}

	/// <summary>
	/// World position and rotation; children follow their parent.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// The local position and rotation are internal here, so code outside this assembly cannot
		/// reach them, unlike Unity, where both are public properties.
		/// </summary>
		[NonSerialized] internal Vector3 localPosition;
		[NonSerialized] internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// The parent's scale plays no part in the world position here. Unity applies the
			// parent's scale to the local position as well.
			get => parentTransform ? parentTransform.position + parentTransform.rotation * localPosition : localPosition;
			set => localPosition = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) : value;
		}

		public Quaternion rotation
		{
			get => parentTransform ? parentTransform.rotation * localRotation : localRotation;
			set => localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value.Normalized();
		}

		/// <summary>
		/// Setting the parent keeps the world position and rotation.
		/// </summary>
		public Transform parent
		{
			get => parentTransform ? parentTransform : null;
			set => Host.Change(gameObject, () =>
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			});
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : rotation * translation;

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) => rotation = relativeTo == Space.World ? Quaternion.Euler(eulerAngles) * rotation : rotation * Quaternion.Euler(eulerAngles);

		public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);

		public void LookAt(Vector3 worldPosition)
		{
			if ((worldPosition - position).sqrMagnitude > 1e-8f)
				rotation = Quaternion.LookRotation(worldPosition - position);
		}

		public void LookAt(Transform target) => LookAt(target.position);

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}
}
