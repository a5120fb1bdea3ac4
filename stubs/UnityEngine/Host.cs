// Stand-in for the engine (UnityEngine): the host's part, the scene and its frame loop. The example and
// the tests build a scene from the real scripts, set the devices and call Step; Reset empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float due)> pending = new List<(Object, float)>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static int frame;

		/// <summary>
		/// One frame: Start, Update, physics events, coroutines, OnGUI, due destroys, then the key edges clear.
		/// </summary>
		public static void Step(float delta)
		{
			frame++;
			Time.deltaTime = delta * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> list = Behaviours();
			foreach (MonoBehaviour b in list.Where(b => b.isActiveAndEnabled && !b.started))
			{
				b.started = true;
				Invoke(b, "Start");
			}
			foreach (MonoBehaviour b in list.Where(b => b.isActiveAndEnabled && b.started))
				Invoke(b, "Update");
			PhysicsEvents();
			foreach (Routine r in routines.ToList())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy)
					routines.Remove(r);
				else if (r.steps.Current is WaitForEndOfFrame || r.frame < frame)
				{
					routines.Remove(r);
					Advance(r.owner, r.steps);
				}
			}
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Behaviours().Where(b => b.isActiveAndEnabled))
				Invoke(b, "OnGUI");
			List<(Object obj, float due)> due = pending.Where(p => p.due <= Time.time).ToList();
			pending.RemoveAll(p => p.due <= Time.time);
			foreach ((Object obj, float _) in due)
				Kill(obj);
			Device.EndFrame();
		}

		public static void Reset()
		{
			objects.Clear();
			pending.Clear();
			routines.Clear();
			contacts.Clear();
			Physics.ignored.Clear();
			PlayerPrefs.ints.Clear();
			Debug.seen.Clear();
			GUI.drawn.Clear();
			GUI.skin = null;
			Device.Reset();
			Random.generator = new System.Random(1);
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Screen.width = 800;
			Screen.height = 600;
			frame = 0;
		}

		static List<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		internal static IEnumerable<Collider> Colliders() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);

		/// <summary>
		/// Each overlapping pair with a trigger gets Enter, Stay and Exit; a pair of solid boxes gets
		/// OnCollisionEnter. Boxes of one object, or of an object and one below it, never touch.
		/// </summary>
		static void PhysicsEvents()
		{
			List<Collider> all = Colliders().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject.Hierarchy().Contains(b.gameObject) || b.gameObject.Hierarchy().Contains(a.gameObject) || Physics.ignored.Contains((a, b)) || !a.bounds.Intersects(b.bounds))
						continue;
					now.Add((a, b));
					bool entering = !contacts.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						if (entering)
							Pair(a, b, "OnTriggerEnter", b, a);
						Pair(a, b, "OnTriggerStay", b, a);
					}
					else if (entering)
						Pair(a, b, "OnCollisionEnter", new Collision(b), new Collision(a));
				}
			}
			foreach ((Collider a, Collider b) in contacts.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
				Pair(a, b, "OnTriggerExit", b, a);
			contacts = now;
		}

		static void Pair(Collider a, Collider b, string message, object toA, object toB)
		{
			if (a)
				Send(new[] { a.gameObject }, message, toA, SendMessageOptions.DontRequireReceiver);
			if (b)
				Send(new[] { b.gameObject }, message, toB, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Calls the method on every script of the active objects, enabled or not, converting a number
		/// to the parameter's type; a method with no parameter is called without the value.
		/// </summary>
		internal static void Send(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour b in targets.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				MethodInfo m = Find(b.GetType(), name).OrderBy(x => x.GetParameters().Length == (value == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
				if (m == null || b.destroyed || (value == null && m.GetParameters().Length > 0))
					continue;
				received = true;
				Call(b, m, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static MethodInfo[] Find(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				methods[(type, name)] = found;
			}
			return found;
		}

		static void Invoke(MonoBehaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m != null)
				Call(b, m, null);
		}

		/// <summary>
		/// A callback that throws is logged and the frame goes on; one that returns IEnumerator starts a coroutine.
		/// </summary>
		static void Call(MonoBehaviour b, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value is IConvertible && !ps[0].ParameterType.IsInstanceOfType(value) ? Convert.ChangeType(value, ps[0].ParameterType, CultureInfo.InvariantCulture) : value };
			try
			{
				if (m.Invoke(b, args) is IEnumerator routine)
					Advance(b, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		/// <summary>
		/// Runs a coroutine to its next yield: null waits for the next frame, WaitForEndOfFrame for the end of this one.
		/// </summary>
		internal static void Advance(MonoBehaviour owner, IEnumerator steps)
		{
			try
			{
				if (steps.MoveNext())
					routines.Add(new Routine { owner = owner, steps = steps, frame = frame });
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
		}

		/// <summary>
		/// Makes a change to activity, then runs Awake on first activation and OnEnable or OnDisable
		/// where a script's state changed.
		/// </summary>
		internal static void Change(GameObject root, System.Action change)
		{
			List<MonoBehaviour> list = root.Hierarchy().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			List<bool> was = list.Select(b => b.isActiveAndEnabled).ToList();
			change();
			for (int i = 0; i < list.Count; i++)
				Refresh(list[i], was[i]);
		}

		internal static void Refresh(MonoBehaviour b, bool was)
		{
			if (!b.awoken && b.gameObject.activeInHierarchy)
			{
				b.awoken = true;
				Invoke(b, "Awake");
			}
			if (b.isActiveAndEnabled != was)
				Invoke(b, was ? "OnDisable" : "OnEnable");
		}

		static void Kill(Object obj)
		{
			if (!obj || obj is Transform)
				return;
			List<GameObject> all = obj is GameObject g ? g.Hierarchy().ToList() : new List<GameObject>();
			List<MonoBehaviour> list = obj is MonoBehaviour one ? new List<MonoBehaviour> { one } : all.SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in list.Where(b => b.isActiveAndEnabled).ToList())
				Invoke(b, "OnDisable");
			foreach (MonoBehaviour b in list.Where(b => b.awoken))
				Invoke(b, "OnDestroy");
			if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (GameObject x in all)
			{
				x.destroyed = true;
				x.components.ForEach(k => k.destroyed = true);
				objects.Remove(x);
			}
			((GameObject)obj).transform.parentTransform?.children.Remove(((GameObject)obj).transform);
		}

		/// <summary>
		/// What the editor's serializer does: empty public strings, arrays and [Serializable] classes get values.
		/// </summary>
		internal static void Defaults(object target, int depth)
		{
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsNotSerialized && f.GetValue(target) == null))
			{
				Type t = f.FieldType;
				if (t == typeof(string))
					f.SetValue(target, "");
				else if (t.IsArray)
					f.SetValue(target, System.Array.CreateInstance(t.GetElementType(), 0));
				else if (depth < 7 && t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					f.SetValue(target, Activator.CreateInstance(t));
					Defaults(f.GetValue(target), depth + 1);
				}
			}
		}

		/// <summary>
		/// Copies an object with its children and scripts; references inside the copied tree point into the copy.
		/// </summary>
		internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(original, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
			{
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsNotSerialized))
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour b in copy.Hierarchy().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				Refresh(b, false);
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(original.name) { tag = original.tag, selfActive = original.selfActive };
			map[original] = g;
			map[original.transform] = g.transform;
			g.transform.localScale = original.transform.localScale;
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localRotation = original.transform.localRotation;
			g.transform.parentTransform = parent;
			parent?.children.Add(g.transform);
			foreach (Component c in original.components.Skip(1))
			{
				Component made = (Component)Activator.CreateInstance(c.GetType());
				made.owner = g;
				g.components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, g.transform, map);
			return g;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped))
				return mapped;
			if (value is System.Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				System.Array copy = (System.Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}
}
