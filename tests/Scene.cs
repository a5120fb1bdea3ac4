using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds small scenes as a designer would and steps their frames; each test starts from an empty scene.
/// </summary>
public abstract class Scene : IDisposable
{
	protected Scene()
	{
		Host.Reset();
		Spawn.count = 0;
	}

	public void Dispose()
	{
		Host.Reset();
	}

	protected static GameObject Make(string name, float x = 0, float z = 0, Transform parent = null, string tag = "Untagged")
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, 0, z);
		if (parent)
			g.transform.parent = parent;
		return g;
	}

	protected static Collider Box(GameObject g, float sx = 1, float sz = 1, bool trigger = false)
	{
		Collider c = g.AddComponent<Collider>();
		c.size = new Vector3(sx, 1, sz);
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// Builds a component on an inactive object, so its fields are set before Awake and OnEnable.
	/// </summary>
	protected static T Build<T>(GameObject g, Action<T> set) where T : Component
	{
		bool was = g.activeSelf;
		g.SetActive(false);
		T c = g.AddComponent<T>();
		set(c);
		g.SetActive(was);
		return c;
	}

	protected static void Run(float seconds, float step = 0.02f)
	{
		for (float t = 0; t < seconds - 1e-4f; t += step)
			Host.Step(step);
	}

	protected static void Click(float x, float yFromTop)
	{
		Device.mousePosition = new Vector3(x, Screen.height - yFromTop, 0);
		Device.SetMouseButton(0, true);
		Host.Step(0.02f);
		Device.SetMouseButton(0, false);
	}

	protected static void Tap(KeyCode key)
	{
		Device.SetKey(key, true);
		Host.Step(0.02f);
		Device.SetKey(key, false);
		Host.Step(0.02f);
	}
}

/// <summary>
/// Counts the damage, the Open messages and the ranged shots it receives.
/// </summary>
public class Probe : MonoBehaviour
{
	public int hits, opened, shots;
	public float total;

	public void ApplyDamage(float amount)
	{
		hits++;
		total += amount;
	}

	public void Open()
	{
		opened++;
	}

	public void RangedAttack()
	{
		shots++;
	}
}

/// <summary>
/// Counts the copies that wake up.
/// </summary>
public class Spawn : MonoBehaviour
{
	public static int count;

	public void Awake()
	{
		count++;
	}
}
