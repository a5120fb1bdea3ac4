/*
 * Covers small helpers. Clips are cut by name into AI and player actions, and children are culled
 * by distance or by a trigger. The file also covers timed destruction, a scripted movement
 * animator, saving an unlocked level, a following camera and a cursor highlight. Animated puts an
 * Animation holding one clip named "take" on a model, beside the component under test. Each test
 * wires fields before its first Run, because the helpers act from that first frame on.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperTests : Scene
{
	/// <summary>
	/// The helper and its Animation share one object. The controller each helper fills is made on a
	/// separate object and disabled, so only the helper acts during the frame.
	/// </summary>
	static T Animated<T>(string name) where T : Component
	{
		GameObject model = Make(name);
		model.AddComponent<Animation>().clip = new AnimationClip { name = "take" };
		return model.AddComponent<T>();
	}

	[Fact]
	public void ClipsAreCutByNameAndLandInTheActionsAndEffectsTheyName()
	{
		CustomAnimation custom = Animated<CustomAnimation>("orc model");
		custom.ai = Make("orc").AddComponent<SimpleAI>();
		custom.ai.enabled = false;
		// Names and indices give attack frames 0–20 at speed 1, run 30–50 at speed 2, die 60–80 at
		// speed 3 and hit 90–110 at speed 4, which is why "hit" must play at 4.
		custom.animPrefs = new[] { "attack", "run", "die", "hit" }.Select((n, i) => new animationPref { name = n, frames = new Vector2(i * 30, i * 30 + 20), speed = i + 1 }).ToArray();
		warrior_animation warrior = Animated<warrior_animation>("warrior model");
		warrior.player = Make("warrior").AddComponent<PlayerController>();
		warrior.player.enabled = false;
		// The arrays are sized so that every ActionID index the assertions read exists.
		warrior.player.actions = Enumerable.Range(0, 7).Select(i => new Action()).ToArray();
		skeleton_animation skeleton = Animated<skeleton_animation>("skeleton model");
		skeleton.ai = Make("skeleton").AddComponent<AI_Controller>();
		skeleton.ai.enabled = false;
		skeleton.ai.actions = Enumerable.Range(0, 10).Select(i => new AI_Action()).ToArray();
		Run(0.02f);
		Assert.Equal("run", custom.ai.MoveFX.animationClip.name);
		Assert.Equal("hit", custom.ai.HitFX.animationClip.name);
		Assert.Equal(4f, custom.animation["hit"].speed);
		// Performing the die effect on the model must start its Animation playing.
		custom.ai.DieFX.PerformAction(custom.gameObject);
		Assert.True(custom.animation.isPlaying);
		Assert.Equal("wait_battle", warrior.player.actions[(int)PlayerController.ActionID.IDLE].alternativeAnimationClip.name);
		Assert.Equal("hit", warrior.player.actions[(int)PlayerController.ActionID.TAKE_DAMAGE].animationClip.name);
		Assert.Equal("attack", skeleton.ai.actions[(int)AI_Controller.ActionID.HOT_TO_PLAYER].animationClip.name);
		Assert.Equal("die", skeleton.ai.actions[(int)AI_Controller.ActionID.DIE].animationClip.name);
	}

	[Fact]
	public void CullingHidesChildrenFarAwayAndShowsThemNearOrByThePlayersTrigger()
	{
		GameObject hero = Make("hero", tag: "Player");
		Box(hero);
		Culling zone = Make("zone", 10, 0).AddComponent<Culling>();
		Box(zone.gameObject, 4, 4, true);
		// The tree is a child of the zone, which is a 4 by 4 trigger at x = 10. With
		// cullOnDistance 5, a hero at 0 or 20 is 10 away and hides it, while a hero at 6 is 4 away
		// and shows it.
		GameObject tree = Make("tree", 10, 0, zone.transform);
		zone.player = hero.transform;
		zone.cullOnDistance = 5;
		Run(0.02f);
		Assert.False(tree.activeSelf);
		hero.transform.position = new Vector3(6, 0, 0);
		Run(0.02f);
		Assert.True(tree.activeSelf);
		hero.transform.position = new Vector3(20, 0, 0);
		Run(0.02f);
		Assert.False(tree.activeSelf);
		// At zero only the trigger counts: a hero at x = 9 overlaps the zone and shows the tree,
		// and at 20 it leaves and hides it again.
		zone.cullOnDistance = 0;
		hero.transform.position = new Vector3(9, 0, 0);
		Run(0.02f);
		Assert.True(tree.activeSelf);
		hero.transform.position = new Vector3(20, 0, 0);
		Run(0.02f);
		Assert.False(tree.activeSelf);
	}

	[Fact]
	public void TimedDestructionWaitsItsLifetimeAndWhenAskedForInvisibility()
	{
		TimedDestruction plain = Make("spark").AddComponent<TimedDestruction>();
		TimedDestruction shy = Make("corpse").AddComponent<TimedDestruction>();
		shy.onlyIfNotVisible = true;
		// With default settings the object is still alive at 2.9 s and gone by 3.1 s. A destroyed
		// object tests false.
		Run(2.9f);
		Assert.True(plain);
		Run(0.2f);
		Assert.False(plain);
		Assert.True(shy);
		// Past its lifetime, the object marked onlyIfNotVisible survives until it is told it
		// became invisible.
		shy.SendMessage("OnBecameInvisible");
		Run(0.02f);
		Assert.False(shy);
	}

	static Movement Step(float x, float z, float speed, float time, int cycles) => new Movement { direction = new Vector3(x, 0, z), speed = speed, cycleTime = time, cycles = cycles };

	[Fact]
	public void TheAnimatorRunsItsMovementsInOrderForTheirCyclesAndRepeatsWhenCycled()
	{
		SimpleAnimator animator = Make("platform").AddComponent<SimpleAnimator>();
		animator.cycled = true;
		// The middle movement has zero cycles. The test expects x to stay at 1 while the later
		// movements raise z to about 3. It then expects the cycle to repeat the first movement and
		// carry x on to 3.
		animator.movements = new[] { Step(1, 0, 1, 1, 1), Step(0, 1, 9, 1, 0), Step(0, 1, 2, 0.5f, 2) };
		Run(1.02f);
		Assert.Equal(1f, animator.transform.position.x, 1);
		Run(1.6f);
		Assert.Equal(1f, animator.transform.position.x, 1);
		Assert.InRange(animator.transform.position.z, 2.9f, 3.15f);
		Run(2.1f);
		Assert.Equal(3f, animator.transform.position.x, 1);
	}

	[Fact]
	public void AnUncycledAnimatorStopsAfterItsLastMovementAndNegativeCyclesRepeat()
	{
		SimpleAnimator once = Make("door").AddComponent<SimpleAnimator>();
		once.movements = new[] { Step(1, 0, 1, 0.5f, 1) };
		SimpleAnimator forever = Make("fan").AddComponent<SimpleAnimator>();
		forever.movements = new[] { Step(0, 1, 1, 0.5f, -1) };
		Run(3f);
		// A single half-second move at speed 1 leaves x at 0.5 and stops there, while cycles of -1
		// keep z rising for all 3 s.
		Assert.Equal(0.5f, once.transform.position.x, 1);
		Assert.InRange(forever.transform.position.z, 2.8f, 3f);
	}

	[Fact]
	public void UnlockLevelKeepsItsLevelOnceSet()
	{
		UnlockLevel unlock = Make("exit").AddComponent<UnlockLevel>();
		Run(0.02f);
		// Left at its default, LevelID stores 0. A value set afterwards replaces it on the next
		// frame.
		Assert.Equal(0, PlayerPrefs.GetInt("UnlockLevel"));
		unlock.LevelID = 3;
		Run(0.02f);
		Assert.Equal(3, PlayerPrefs.GetInt("UnlockLevel"));
	}

	[Fact]
	public void TheCameraKeepsItsStartingOffsetToItsTargetSmoothly()
	{
		Transform hero = Make("hero").transform;
		FollowingCamera follow = Make("camera", 0, -5).AddComponent<FollowingCamera>();
		// The camera sits at (0, 5, -5) before the first frame, and that offset to the hero at the
		// origin is what it must keep.
		follow.transform.position = new Vector3(0, 5, -5);
		follow.target = hero;
		Run(0.02f);
		hero.position = new Vector3(10, 0, 0);
		Run(0.1f);
		// After 0.1 s the camera has only partly followed the hero. After 3 s it reads (10, 5, -5)
		// as Vector3 prints it, to one decimal.
		Assert.InRange(follow.transform.position.x, 0.5f, 9);
		Run(3f);
		Assert.Equal("(10.0, 5.0, -5.0)", follow.transform.position.ToString());
	}

	[Fact]
	public void TheHighlightSitsOnTheCursorsTargetAndHidesWithoutOne()
	{
		GameObject cursor = Make("cursor");
		Box(cursor, 1, 1, true);
		cursor.AddComponent<PlayerCursor>();
		Highlight highlight = cursor.AddComponent<Highlight>();
		// The ring starts far away at z = 9. The orc tagged enemy overlaps the 1 by 1 cursor
		// trigger, so the ring must move onto the orc and show.
		highlight.highlightObject = Make("ring", 0, 9);
		Box(Make("orc", 0.5f, 0, tag: "enemy"));
		Run(0.04f);
		Assert.True(highlight.highlightObject.activeSelf);
		Assert.Equal("(0.5, 0.0, 0.0)", highlight.highlightObject.transform.position.ToString());
		cursor.transform.position = new Vector3(5, 0, 0);
		Run(0.04f);
		Assert.False(highlight.highlightObject.activeSelf);
	}
}
