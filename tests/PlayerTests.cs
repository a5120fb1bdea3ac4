/*
 * Checks the player controller: walking toward the cursor while a button is held, and attacking an
 * enemy from the attack's activation distance. It also covers FPS key walking, point-and-click
 * path finding, PlayerParameters for damage, shields, death, revive, weapon change and pickups,
 * and weapon hits. Player builds a camera, the player, a cursor, input and five actions, and an
 * optional callback can change the controller. Stats adds weapons, shields, a pool, a pickup
 * display and HUD textures. Bar reads bar widths from GUI.drawn.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerTests : Scene
{
	InputManager input;
	PlayerController control;
	PlayerCursor cursor;
	Transform player;

	// A camera above and behind the origin, and a player there with its input, controller, director
	// and cursor; button 0 is the left mouse button or Space, button 2 is R.
	void Player(Action<PlayerController> mode = null)
	{
		GameObject eye = Make("camera", 0, -10, tag: "MainCamera");
		// The camera sits at (0, 10, -10) looking at the origin, so screen points map onto the
		// ground ahead of the player.
		eye.transform.position = new Vector3(0, 10, -10);
		eye.transform.LookAt(Vector3.zero);
		eye.AddComponent<Camera>();
		GameObject hero = Make("hero", tag: "Player");
		player = hero.transform;
		Box(hero);
		GameObject mark = Make("cursor");
		Box(mark, 1, 1, true);
		cursor = mark.AddComponent<PlayerCursor>();
		input = hero.AddComponent<InputManager>();
		input.directionControl.inputType = DirectionControls.InputTypes.Mouse;
		input.buttonsControl = new[] { new ButtonControls { mouse = 0, keyboard = KeyCode.Space }, new ButtonControls(), new ButtonControls { keyboard = KeyCode.R } };
		control = hero.AddComponent<PlayerController>();
		control.inputManager = input;
		control.gameCursor = cursor;
		control.playerDirector = hero.AddComponent<PlayerDirector>();
		// Move walks at 4 per second. Attack and Hit outrank Idle and Move with priority 1, and
		// Die outranks all with 2. Attack aims at objects tagged enemy from 1.5 away.
		control.actions = new[]
		{
			new Action { actionType = ActionTypes.Idle },
			new Action { actionType = ActionTypes.Move, customParameter = 4 },
			new Action { actionType = ActionTypes.Attack, triggeredObjectTag = "enemy", actionPriority = 1, actionDuration = 0.5f, customParameter = 4, activationDistance = 1.5f },
			new Action { actionType = ActionTypes.Hit, actionPriority = 1, actionDuration = 0.3f },
			new Action { actionType = ActionTypes.Die, actionPriority = 2, actionDuration = 1 }
		};
		// The callback runs before any frame, so mode flags apply from the first update.
		mode?.Invoke(control);
	}

	[Fact]
	public void HoldingAButtonWalksToTheCursorAndOverAnEnemyAttacksWithinReach()
	{
		Player();
		Device.mousePosition = new Vector3(400, 450, 0);
		Run(0.1f);
		Vector3 target = cursor.transform.position;
		// A mouse at (400, 450) puts the cursor straight ahead on the z axis, about 3 or more from
		// the player.
		Assert.True(target.z > 3 && Math.Abs(target.x) < 0.01f);
		Assert.Equal(ActionTypes.Idle, control.playerDirector.currentAction.actionType);
		Device.SetMouseButton(0, true);
		Run(0.5f);
		Assert.Equal(ActionTypes.Move, control.playerDirector.currentAction.actionType);
		// Half a second of holding at speed 4 moves the player to z ≈ 2.
		Assert.Equal(2f, player.position.z, 1);
		// The enemy is placed on the cursor point, so the cursor triggers on it. The player must
		// stop 1.5 from it, facing +z, and hold that distance.
		GameObject enemy = Make("orc", 0, target.z, tag: "enemy");
		Box(enemy);
		Run(2f);
		Assert.Same(enemy, cursor.triggeredObject);
		Assert.Equal(1.5f, Vector3.Distance(player.position, enemy.transform.position), 1);
		Run(3f);
		Assert.Equal(1.5f, Vector3.Distance(player.position, enemy.transform.position), 1);
		Assert.True(Vector3.Dot(player.forward, Vector3.forward) > 0.99f);
		Device.SetMouseButton(0, false);
		// After release and 0.6 s, longer than the 0.5 s attack, the director must be back at
		// Idle.
		Run(0.6f);
		Assert.Equal(ActionTypes.Idle, control.playerDirector.currentAction.actionType);
	}

	[Fact]
	public void InFPSModeTheKeysWalkThePlayerWhileAButtonIsHeld()
	{
		Player(c => c.FPSInput = true);
		input.directionControl.inputType = DirectionControls.InputTypes.Keyboard;
		Device.SetKey(KeyCode.D, true);
		Run(0.5f);
		// In FPS mode a held D alone moves nothing; only while Space (button 0) is held does the
		// player walk along +x.
		Assert.Equal(Vector3.zero.ToString(), player.position.ToString());
		Device.SetKey(KeyCode.Space, true);
		Run(1f);
		Assert.True(player.position.x > 3 && Math.Abs(player.position.z) < 0.2f);
	}

	[Fact]
	public void InPointAndClickModeAClickSendsThePathFinderToThePoint()
	{
		Player(c => c.pointAndClickInput = true);
		Player_PathFinding path = player.gameObject.AddComponent<Player_PathFinding>();
		path.target = cursor.gameObject;
		path.speed = 3;
		control.pathFinding = path;
		Device.mousePosition = new Vector3(400, 450, 0);
		Device.SetMouseButton(0, true);
		// One click, then release, is enough to start the path finder toward the cursor's point.
		Run(0.02f);
		Device.SetMouseButton(0, false);
		Vector3 target = cursor.transform.position;
		Run(0.1f);
		Assert.Equal(ActionTypes.Move, control.playerDirector.currentAction.actionType);
		// The director walks at 4 a second and the path finder at its speed of 3.
		Vector3 from = player.position;
		Run(0.2f);
		// Both movers run together: 4 × 0.2 = 0.8 plus 3 × 0.2 = 0.6 gives 1.4.
		Assert.Equal(1.4f, Vector3.Distance(player.position, from), 1);
		Run(3f);
		Assert.Equal(target.ToString(), cursor.transform.position.ToString());
		// The cursor stays at the clicked point, the player ends within 2.1 of it, and the path
		// finder reports it is no longer moving.
		Assert.True(Vector3.Distance(player.position, target) < 2.1f);
		Assert.False(path.inMove);
	}

	// The player with three weapons of reach 1, 2 and 3, three shields, a pool that holds a dropped
	// weapon1, the pickup display and the HUD's bars.
	PlayerParameters Stats()
	{
		Player();
		Transform hand = Make("hand", 0, 0, player).transform;
		Weapon[] weapons = new Weapon[3];
		for (int i = 0; i < 3; i++)
		{
			weapons[i] = Make("weapon" + i, 0, 0, player).AddComponent<Weapon>();
			// Weapon i has reach i + 1, which becomes the Attack action's activation distance when
			// it is equipped.
			weapons[i].attackDistance = i + 1;
		}
		GameObject dropped = Make("weapon1");
		dropped.SetActive(false);
		DemonstratePickup demo = Make("demo").AddComponent<DemonstratePickup>();
		// Seven displays are made. Index 1 shows after picking up weapon 1, and index 6 is the
		// life pickup named by lifePickupDemoID.
		demo.pickups = new GameObject[7];
		for (int i = 0; i < 7; i++)
			demo.pickups[i] = Make("display" + i);
		demo.customCamera = Make("demoCamera");
		PlayerParameters stats = player.gameObject.AddComponent<PlayerParameters>();
		stats.life = 50;
		stats.weapons = weapons;
		stats.weaponLinkPoint = hand;
		stats.shields = new[] { Make("shield0"), Make("shield1"), Make("shield2") };
		stats.shieldLinkPoint = hand;
		stats.equipmentPool = Build<PoolManager>(Make("pool"), p => p.pooledObjects = new[] { new PoolingObjects { objectPrefab = dropped } });
		stats.pickupDemonstration = demo;
		stats.lifePickupDemoID = 6;
		stats.bloodParticles = Make("blood");
		stats.lifeBarTexture = new Texture { name = "lifeBar" };
		stats.expBarTexture = new Texture { name = "expBar" };
		Run(0.02f);
		return stats;
	}

	/// <summary>
	/// The bar's width is taken from the last time its texture was drawn.
	/// </summary>
	static float Bar(string texture) => GUI.drawn.FindLast(d => d.text == texture).rect.width;

	[Fact]
	public void DamageLessTheShieldShareKillsThePlayerAndButtonTwoRevivesIt()
	{
		PlayerParameters stats = Stats();
		// Life 50 draws a 100-wide bar, 2 per point of life. With shield 2, a hit of 10 costs 9
		// life, giving 82. A later 41 kills the player.
		Assert.Equal(100f, Bar("lifeBar"));
		player.gameObject.SendMessage("ChangeShield", 2f);
		player.gameObject.SendMessage("ApplyDamage", 10f);
		Run(0.02f);
		Assert.Equal(82f, Bar("lifeBar"));
		Assert.Equal(ActionTypes.Hit, control.playerDirector.currentAction.actionType);
		player.gameObject.SendMessage("ApplyDamage", 41f);
		Run(0.02f);
		Assert.Equal(0f, Bar("lifeBar"));
		// On death the player loses its Player tag and its controller is disabled. R, button 2,
		// revives it with full life and both restored.
		Assert.Equal("Untagged", player.tag);
		Assert.Equal(ActionTypes.Die, control.playerDirector.currentAction.actionType);
		Assert.False(control.enabled);
		Device.SetKey(KeyCode.R, true);
		Run(0.02f);
		Assert.Equal(100f, Bar("lifeBar"));
		Assert.Equal("Player", player.tag);
		Assert.True(control.enabled);
	}

	[Fact]
	public void ChangingWeaponDropsTheOldOneFromThePoolAndHealAndExpShow()
	{
		PlayerParameters stats = Stats();
		player.gameObject.SendMessage("ChangeWeapon", 1f);
		Assert.True(stats.pickupDemonstration.pickups[1].activeSelf);
		Assert.True(stats.weapons[1].gameObject.activeSelf);
		Assert.False(stats.weapons[0].gameObject.activeSelf);
		// Equipping weapon 1 shows it, hides weapon 0, lifts attack reach to 2 and shows display
		// 1.
		Assert.Equal(2f, control.GetActionByID(ActionTypes.Attack).activationDistance);
		player.position = new Vector3(3, 0, 4);
		// Switching to weapon 2 drops the old one from the pool at the player's position, tagged
		// pickup, and hides display 1.
		player.gameObject.SendMessage("ChangeWeapon", 2f);
		GameObject dropped = (GameObject)stats.equipmentPool.Pool[0];
		Assert.True(dropped.activeSelf);
		Assert.Equal("pickup", dropped.tag);
		Assert.Equal(player.position.ToString(), dropped.transform.position.ToString());
		Assert.False(stats.pickupDemonstration.pickups[1].activeSelf);
		player.gameObject.SendMessage("ApplyDamage", 10f);
		// Damage 10 then healing 15 must leave the bar at 100, not beyond. Experience 30 draws a
		// 30-wide bar, the life pickup display shows, and tapping E hides it.
		player.gameObject.SendMessage("Heal", 15f);
		stats.IncEXP(30);
		Run(0.02f);
		Assert.Equal(100f, Bar("lifeBar"));
		Assert.Equal(30f, Bar("expBar"));
		Assert.True(stats.pickupDemonstration.pickups[6].activeSelf);
		Assert.Contains(GUI.drawn, d => d.text == "display6");
		Tap(KeyCode.E);
		Assert.False(stats.pickupDemonstration.pickups[6].activeSelf);
	}

	[Fact]
	public void AWeaponHitDamagesAllButThoseSharingItsOwnersTag()
	{
		GameObject owner = Make("hero", -3, 0, tag: "Player");
		Box(owner);
		Weapon blade = Make("blade").AddComponent<Weapon>();
		// The 2 by 1 blade trigger at the origin overlaps both the orc and the friend. Only the
		// orc, whose tag differs from the owner's, must be hit, once, for 3.
		Box(blade.gameObject, 2, 1, true);
		blade.damageValue = 3;
		blade.ignoreObject = owner;
		Probe enemy = Make("orc", 0.5f, 0, tag: "enemy").AddComponent<Probe>();
		Box(enemy.gameObject);
		Probe ally = Make("friend", -0.5f, 0, tag: "Player").AddComponent<Probe>();
		Box(ally.gameObject);
		Run(0.1f);
		Assert.Equal(1, enemy.hits);
		Assert.Equal(3f, enemy.total);
		Assert.Equal(0, ally.hits);
	}
}
