/*
 * Builds a small scene by hand from the scripts: a camera, a keyboard-driven hero with sword and
 * shield, an orc set to attack the player, and a chest holding two healing gems. It then drives
 * the scene for eight seconds of host frames. Make creates every object and its optional box. Main
 * wires the scripts' public fields before any frame runs. Each second it then sets the keys, steps
 * fifty 0.02-second frames and prints positions, current actions, both lives and how many gems are
 * active.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the host's part: builds one small scene from the scripts as a designer would, holds W and
/// Space for three seconds, Space again in the fifth and sixth, and prints once a second what happened.
/// </summary>
public static class Program
{
	/// <summary>
	/// A size above zero adds a box of size by 1 by size, e.g. size 12 gives the orc's sensor a 12
	/// by 12 footprint; size 0 leaves the object with no collider at all.
	/// </summary>
	static GameObject Make(string name, float x, float z, Transform parent = null, string tag = "Untagged", float size = 0, bool trigger = false)
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, 0, z);
		if (parent)
			g.transform.parent = parent;
		if (size > 0)
		{
			Collider box = g.AddComponent<Collider>();
			box.size = new Vector3(size, 1, size);
			box.isTrigger = trigger;
		}
		return g;
	}

	/// <summary>
	/// Returns a switched-off object with a small trigger box, used as the prefab the chest's pool
	/// copies, so the original itself neither updates nor collides.
	/// </summary>
	static GameObject Inactive(string name)
	{
		GameObject g = Make(name, 0, 0, size: 0.5f, trigger: true);
		g.SetActive(false);
		return g;
	}

	public static void Main()
	{
		GameObject eye = Make("camera", 0, -10, tag: "MainCamera");
		// Make always places objects at height 0, so the camera is raised afterwards and turned
		// toward the origin.
		eye.transform.position = new Vector3(0, 10, -10);
		eye.transform.LookAt(Vector3.zero);
		eye.AddComponent<Camera>();

		// The player: input from the keyboard, button 0 on Space, button 2 on R.
		GameObject hero = Make("hero", 0, 0, tag: "Player", size: 1);
		GameObject mark = Make("cursor", 0, 0, size: 1, trigger: true);
		PlayerCursor cursor = mark.AddComponent<PlayerCursor>();
		InputManager input = hero.AddComponent<InputManager>();
		input.directionControl.inputType = DirectionControls.InputTypes.Keyboard;
		// Entries are indexed by button number, so the empty entry at index 1 keeps button 2 on R.
		input.buttonsControl = new[] { new ButtonControls { keyboard = KeyCode.Space }, new ButtonControls(), new ButtonControls { keyboard = KeyCode.R } };
		PlayerController control = hero.AddComponent<PlayerController>();
		control.inputManager = input;
		control.gameCursor = cursor;
		control.playerDirector = hero.AddComponent<PlayerDirector>();
		control.actions = new[]
		{
			new Action { actionType = ActionTypes.Idle },
			new Action { actionType = ActionTypes.Move, customParameter = 3 },
			new Action { actionType = ActionTypes.Attack, triggeredObjectTag = "enemy", actionPriority = 1, actionDuration = 0.5f, customParameter = 3 },
			new Action { actionType = ActionTypes.Hit, actionPriority = 1, actionDuration = 0.2f },
			new Action { actionType = ActionTypes.Die, actionPriority = 2, actionDuration = 1 }
		};
		// As a child of hero, the sword's trigger is never paired with hero's own box by
		// Host.PhysicsEvents; the same holds for the orc's sensor.
		Weapon sword = Make("sword", 0, 0.8f, hero.transform, size: 1, trigger: true).AddComponent<Weapon>();
		sword.damageValue = 10;
		sword.ignoreObject = hero;
		DemonstratePickup display = Make("display", 0, 0).AddComponent<DemonstratePickup>();
		display.pickups = new[] { Make("sword display", 0, 0) };
		display.customCamera = Make("display camera", 0, 0);
		PlayerParameters stats = hero.AddComponent<PlayerParameters>();
		stats.life = 50;
		stats.weapons = new[] { sword };
		stats.weaponLinkPoint = hero.transform;
		stats.shields = new[] { Make("shield", 0, 0, hero.transform) };
		stats.shieldLinkPoint = hero.transform;
		stats.pickupDemonstration = display;
		stats.equipmentPool = Make("equipment", 0, 0).AddComponent<PoolManager>();
		stats.bloodParticles = Make("blood", 0, 0, hero.transform);
		stats.lifeBarTexture = new Texture { name = "life" };

		// The fighter, with its sensor, path finder and follower, tuned to attack the player.
		GameObject orc = Make("orc", 0, 12, tag: "enemy", size: 1);
		AI_PathFinding finder = orc.AddComponent<AI_PathFinding>();
		PathFollowing follower = orc.AddComponent<PathFollowing>();
		follower.pathFindingScript = finder;
		AI_Tuner tuner = orc.AddComponent<AI_Tuner>();
		tuner.attackObjectsWithTag = "Player";
		tuner.enableRangedAttack = false;
		tuner.attackDamage = 4;
		tuner.attackSpeed = 1;
		tuner.patrolDistance = 0.5f;
		AI_Controller ai = orc.AddComponent<AI_Controller>();
		ai.viewTrigger = Make("orc sensor", 0, 12, orc.transform, size: 12, trigger: true).AddComponent<AI_Sensor>();
		ai.pathFollower = follower;
		ai.actions = Enum.GetValues<AI_ActionTypes>().Select(t => new AI_Action { actionType = t, actionDuration = 1 }).ToArray();

		// A chest that gives out two healing pickups when the player bumps into it.
		GameObject gem = Inactive("gem");
		Pickup heal = gem.AddComponent<Pickup>();
		// Host.Copy remaps only references inside the copied tree, so each pooled copy keeps
		// target pointing at hero.
		heal.target = hero;
		heal.autoCollect = true;
		heal.activeDistance = 4;
		heal.callFunction = "Heal";
		heal.sendValue = 5;
		GameObject chest = Make("chest", 1, 4, size: 1);
		// Awake, which builds the copies from pooledObjects, runs on first activation, so the
		// chest stays off until the entries are set.
		chest.SetActive(false);
		chest.AddComponent<PoolManager>().pooledObjects = new[] { new PoolingObjects { objectPrefab = gem, quantity = 2 } };
		chest.SetActive(true);
		PickupHolder holder = chest.AddComponent<PickupHolder>();
		holder.emittingCondition = EmittingType.onCollision;
		holder.positionShift = new Vector3(2, 0, 0);

		for (int second = 1; second <= 8; second++)
		{
			// SetKey records a down or up edge only when the state changes, and Step clears edges
			// after each frame, so W goes down in the first frame of second 1 and up in the first
			// frame of second 4.
			Device.SetKey(KeyCode.W, second <= 3);
			Device.SetKey(KeyCode.Space, second <= 3 || second == 5 || second == 6);
			for (int frame = 0; frame < 50; frame++)
				Host.Step(0.02f);
			// Takes half the width of the last rect drawn with the texture named life; if none was
			// drawn, FindLast gives a default entry and this prints 0.
			float life = GUI.drawn.FindLast(d => d.text == "life").rect.width / 2;
			// Gems out counts the active pool copies: the pool length minus the inactive ones, so
			// with two copies it is 0, 1 or 2.
			Console.WriteLine("{0}s  hero {1} {2}, life {3}  |  orc {4} {5}, life {6}  |  gems out {7}", second, hero.transform.position, control.playerDirector.currentAction.actionType, life, orc.transform.position, ai.currentAction.actionType, ai.GetCurrentLife(), holder.pool.Pool.length - Enumerable.Range(0, holder.pool.Pool.length).Count(i => !((GameObject)holder.pool.Pool[i]).activeSelf));
		}
	}
}
