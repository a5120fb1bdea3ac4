/*
 * Scene tests drive the fighter controller and the simple enemy. Each test builds objects with
 * Make and Box, adds the scripts, and advances time with Run. It then checks the current action,
 * positions, and the hits, total, shots and opened counts that a Probe component records.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AITests : Scene
{
	// A fighter as a designer sets it up: its sensor box on a child, the path finder and follower, a
	// tuner for a melee foe tagged Player, and one action of each type.
	static AI_Controller Fighter(float x, float z, Action<AI_Tuner> tune = null)
	{
		GameObject ai = Make("fighter", x, z);
		Box(ai);
		GameObject eyes = Make("sensor", x, z, ai.transform);
		Box(eyes, 12, 12, true);
		AI_PathFinding finder = ai.AddComponent<AI_PathFinding>();
		PathFollowing follower = ai.AddComponent<PathFollowing>();
		follower.pathFindingScript = finder;
		AI_Tuner tuner = ai.AddComponent<AI_Tuner>();
		tuner.attackObjectsWithTag = "Player";
		tuner.enableRangedAttack = false;
		tuner.patrolDistance = 0.5f;
		tune?.Invoke(tuner);
		AI_Controller c = ai.AddComponent<AI_Controller>();
		c.viewTrigger = eyes.AddComponent<AI_Sensor>();
		c.pathFollower = follower;
		// Each value of AI_ActionTypes gets one action with a duration of 1, so GetActionByID can
		// find every type.
		c.actions = Enum.GetValues<AI_ActionTypes>().Select(t => new AI_Action { actionType = t, actionDuration = 1 }).ToArray();
		return c;
	}

	/// <summary>
	/// The foe is tagged Player to match the tuner's attackObjectsWithTag. Its Probe is where the
	/// tests read hits and damage.
	/// </summary>
	static Probe Foe(float x, float z)
	{
		GameObject foe = Make("hero", x, z, tag: "Player");
		Box(foe);
		return foe.AddComponent<Probe>();
	}

	[Fact]
	public void FighterWalksRoundAWallToItsFoeAndHitsItOncePerAttackDuration()
	{
		AI_Controller ai = Fighter(0, 0, t => { t.attackDamage = 5; t.attackSpeed = 0.5f; t.movementSpeed = 4; });
		Probe foe = Foe(0, 5);
		Collider wall = Box(Make("wall", 0, 2.5f), 4, 0.5f);
		// The loop runs at most 150 steps of 0.02 s, which is 3 s, and stops at the first hit. The
		// fighter may never stand inside the wall's bounds, so it has to path round it.
		for (int i = 0; i < 150 && foe.hits == 0; i++)
		{
			Run(0.02f);
			Assert.False(wall.bounds.Contains(ai.transform.position));
		}
		Assert.Equal(AI_ActionTypes.Attack, ai.currentAction.actionType);
		Assert.Equal(4f, ai.pathFollower.speed);
		Assert.True(Vector3.Distance(ai.transform.position, foe.transform.position) <= 2.2f);
		// The assertions expect one hit every 0.5 s. The first hit plus three more within 1.9 s
		// gives 4, and 4 × 5 damage gives 20.
		Run(1.9f);
		Assert.Equal(4, foe.hits);
		Assert.Equal(20f, foe.total);
		// Within ranged reach and in plain sight, the ray that reaches the foe lets the attack go on.
		ai.enableRangedAttack = true;
		// The foe is placed 4 units along x from the fighter. One more second is expected to add
		// exactly two hits.
		foe.transform.position = ai.transform.position + new Vector3(4, 0, 0);
		Run(1f);
		Assert.Equal(6, foe.hits);
	}

	[Fact]
	public void WithNothingSensedTheFighterPatrolsToAWanderPointThenLooksAround()
	{
		AI_Controller ai = Fighter(0, 0, t => t.patrolDistance = 2);
		Run(0.1f);
		Assert.Equal(AI_ActionTypes.Patrol, ai.currentAction.actionType);
		// The loop allows at most 300 × 0.02 s, which is 6 s, for the patrol to end in Seek.
		for (int i = 0; i < 300 && ai.currentAction.actionType == AI_ActionTypes.Patrol; i++)
			Run(0.02f);
		Assert.Equal(AI_ActionTypes.Seek, ai.currentAction.actionType);
		Vector3 point = ai.transform.position;
		Assert.True(point.magnitude > 3);
		// After 1.5 s of Seek the fighter must be patrolling again and have left the point by more
		// than 1 unit.
		Run(1.5f);
		Assert.Equal(AI_ActionTypes.Patrol, ai.currentAction.actionType);
		Assert.True(Vector3.Distance(ai.transform.position, point) > 1);
	}

	[Fact]
	public void UnderTheCriticalShareItFleesHealsOutOfSightAndDiesAfterItsDelay()
	{
		// With the ranged attack on, as by default, the flight ends within ranged reach of the flee point.
		AI_Controller ai = Fighter(0, 0, t => { t.enableRangedAttack = true; t.healingSpeed = 0.5f; t.healingLifeAmount = 10; t.delayBeforeDead = 0.5f; });
		Probe foe = Foe(0, 3);
		Probe loot = ai.gameObject.AddComponent<Probe>();
		Run(0.2f);
		// The 35 asserted later is the life left after this 75 damage plus one heal of
		// healingLifeAmount 10.
		ai.gameObject.SendMessage("ApplyDamage", 75f);
		Run(1f);
		Assert.Equal(AI_ActionTypes.RunAway, ai.currentAction.actionType);
		Assert.True(Vector3.Distance(ai.transform.position, foe.transform.position) > 4);
		// Moving the foe to (50, 0, 50) takes it out of sight, so the fighter can switch to Heal.
		foe.transform.position = new Vector3(50, 0, 50);
		for (int i = 0; i < 400 && ai.currentAction.actionType != AI_ActionTypes.Heal; i++)
			Run(0.02f);
		Run(0.5f);
		// One heal lifts life over the critical share, and the fighter patrols again.
		Assert.Equal(35f, ai.GetCurrentLife());
		Assert.Equal(AI_ActionTypes.Patrol, ai.currentAction.actionType);
		// The 200 damage kills it. At 0.4 s, still short of delayBeforeDead 0.5, the tag is
		// cleared and loot opened but the object remains. After 0.2 s more it is gone.
		ai.gameObject.SendMessage("ApplyDamage", 200f);
		Run(0.4f);
		Assert.Equal("Untagged", ai.gameObject.tag);
		Assert.True(loot.opened > 0);
		Assert.True(ai);
		Run(0.2f);
		Assert.False(ai);
	}

	[Fact]
	public void AFoeWalledInLeavesNoPathAndIsNotReached()
	{
		AI_Controller ai = Fighter(0, 0);
		Probe foe = Foe(0, 5);
		// South at z 3.5, north at z 6.5, and west and east at x ±1.75 surround the foe at (0, 5)
		// on all four sides.
		Box(Make("north", 0, 6.5f), 4, 0.5f);
		Box(Make("south", 0, 3.5f), 4, 0.5f);
		Box(Make("west", -1.75f, 5), 0.5f, 4);
		Box(Make("east", 1.75f, 5), 0.5f, 4);
		Run(0.1f);
		Assert.True(((AI_PathFinding)ai.GetComponent(typeof(AI_PathFinding))).noPathFound);
		Run(3f);
		Assert.Equal(0, foe.hits);
		// z below 3 means the fighter stayed south of the south wall.
		Assert.True(ai.transform.position.z < 3);
	}

	[Fact]
	public void TheTunerSetsTheControllerAtStartAndEveryFrameWhenAsked()
	{
		// Life, Attack damage, Die delay and Move speed are expected to be copied into the
		// controller on the first frame.
		AI_Controller ai = Fighter(0, 0, t => { t.life = 50; t.attackDamage = 7; t.delayBeforeDead = 4; t.movementSpeed = 6; });
		AI_Tuner tuner = (AI_Tuner)ai.GetComponent(typeof(AI_Tuner));
		Run(0.02f);
		Assert.Equal(50f, ai.GetCurrentLife());
		Assert.Equal(7f, ai.GetActionByID(AI_ActionTypes.Attack).customValue);
		Assert.Equal(4f, ai.GetActionByID(AI_ActionTypes.Die).customValue);
		Assert.Equal(6f, ai.GetActionByID(AI_ActionTypes.Move).customValue);
		// With updateOnStartOnly left at its default, the new damage is not copied. It is copied
		// on the next frame after the flag is cleared.
		tuner.attackDamage = 9;
		Run(0.02f);
		Assert.Equal(7f, ai.GetActionByID(AI_ActionTypes.Attack).customValue);
		tuner.updateOnStartOnly = false;
		Run(0.02f);
		Assert.Equal(9f, ai.GetActionByID(AI_ActionTypes.Attack).customValue);
	}

	[Fact]
	public void EffectsFollowTheFightAndTheLabelShowsLife()
	{
		Make("camera", 0, -10, tag: "MainCamera").AddComponent<Camera>();
		AI_Controller ai = Fighter(0, 0);
		GameObject trail = Make("trail", 0, 0, ai.transform);
		GameObject blood = Make("blood", 0, 0, ai.transform);
		// The blood and the pooled death effect start inactive, so the later checks show that the
		// fight switched them on.
		blood.SetActive(false);
		GameObject fx = Make("deathFX");
		fx.SetActive(false);
		PoolManager pool = Build<PoolManager>(Make("pool"), p => p.pooledObjects = new[] { new PoolingObjects { objectPrefab = fx } });
		AIParameters effects = ai.gameObject.AddComponent<AIParameters>();
		effects.weaponTrail = trail;
		effects.bloodParticles = blood;
		effects.FX_Pool = pool;
		effects.tagDeathFX = "deathFX";
		AI_StateVisualizing label = Make("label").AddComponent<AI_StateVisualizing>();
		label.AIController = ai;
		label.text = label.gameObject.AddComponent<TextMesh>();
		Run(0.1f);
		// With no foe present, the weapon trail stays off. It turns on only after a foe appears 2
		// units away.
		Assert.False(trail.activeSelf);
		Probe foe = Foe(0, 2);
		Run(0.1f);
		Assert.True(trail.activeSelf);
		ai.gameObject.SendMessage("ApplyDamage", 10f);
		Run(0.02f);
		Assert.True(blood.activeSelf);
		// The label shows life as a whole number, so 10 damage reads "90".
		Assert.Equal("90", label.text.text);
		ai.gameObject.SendMessage("ApplyDamage", 90f);
		Run(1.2f);
		GameObject placed = (GameObject)pool.Pool[0];
		Assert.True(placed.activeSelf);
		// Positions are compared as strings, which rounds each axis to one decimal, so tiny float
		// differences do not fail the test.
		Assert.Equal(ai.transform.position.ToString(), placed.transform.position.ToString());
	}

	[Fact]
	public void SimpleEnemyPatrolsChasesHitsEveryAttackRateAndDiesBackToFullLife()
	{
		Probe foe = Foe(30, 0);
		GameObject enemy = Make("enemy", 0, 0, tag: "enemy");
		Box(enemy);
		enemy.AddComponent<Rigidbody>();
		GameObject body = Make("body", 0, 0, enemy.transform);
		GameObject blood = Make("blood", 0, 0, enemy.transform);
		Dynamic_PathFinding steer = enemy.AddComponent<Dynamic_PathFinding>();
		steer.sensDistance = 1;
		SimpleAI ai = enemy.AddComponent<SimpleAI>();
		ai.enableRangedAttack = false;
		ai.activeDistance = 20;
		ai.patrolRange = 3;
		ai.speed = 6;
		ai.pathFinder = steer;
		ai.target = foe.gameObject;
		ai.animatedObject = body;
		ai.bloodParticles = blood;
		// A ranged enemy holds at half its activeDistance and shoots through the ray that reaches the foe.
		GameObject archer = Make("archer", 37, 0, tag: "enemy");
		Box(archer);
		archer.AddComponent<Rigidbody>();
		Probe bow = archer.AddComponent<Probe>();
		SimpleAI ranged = archer.AddComponent<SimpleAI>();
		ranged.pathFinder = archer.AddComponent<Dynamic_PathFinding>();
		ranged.target = foe.gameObject;
		ranged.animatedObject = Make("archer body", 37, 0, archer.transform);
		// The foe starts at x 30, beyond activeDistance 20, so the melee enemy only patrols and
		// must stay within 3.5 of its start, that is patrolRange 3 plus a margin.
		for (int i = 0; i < 100; i++)
		{
			Run(0.05f);
			Assert.True(new Vector3(enemy.transform.position.x, 0, enemy.transform.position.z).magnitude < 3.5f);
		}
		// Over the 5 s just run (100 × 0.05), the archer, which started 7 units from the foe, is
		// expected to fire 3 times and end exactly 5 units away.
		Assert.Equal(3, bow.shots);
		Assert.Equal(5f, Vector3.Distance(archer.transform.position, foe.transform.position), 0);
		foe.transform.position = new Vector3(10, 0, 0);
		// At x 10 the foe is inside activeDistance 20, so the enemy chases it until the first hit.
		for (int i = 0; i < 200 && foe.hits == 0; i++)
			Run(0.02f);
		Assert.True(Vector3.Distance(enemy.transform.position, foe.transform.position) <= 2);
		Run(4.1f);
		// Three hits totalling 6 mean 2 damage per hit.
		Assert.Equal(3, foe.hits);
		Assert.Equal(6f, foe.total);
		enemy.SendMessage("ApplyDamage", 10f);
		// The tag is checked with no Run in between, so death must clear it during the SendMessage
		// call itself.
		Assert.Equal("Untagged", enemy.tag);
		Run(3.1f);
		Assert.False(enemy.activeSelf);
		// After 3.1 s the dead enemy is inactive and its life is back to its full 10.
		Assert.Equal(10f, ai.life);
	}
}
