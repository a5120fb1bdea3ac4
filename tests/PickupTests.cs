/*
 * Checks that PickupHolder emits pooled pickups on a timer, on collision, on Open and on
 * destruction, and that Pickup flies to its target to deliver a value or expires. Holder builds an
 * inactive wreck with a Spawn counter and a pool of three inactive gems. It then adds a holder
 * that emits one unit above itself, applies the test's settings and steps one frame. Out counts
 * the pool objects that are active, meaning emitted.
 */
using System;
using UnityEngine;
using Xunit;

public class PickupTests : Scene
{
	GameObject wreck;

	// A holder at (5, 0, 5) whose pool holds three inactive pickups, gem0 to gem2.
	PickupHolder Holder(Action<PickupHolder> set)
	{
		wreck = Make("wreck");
		// Awake does not run on an inactive object, so the wreck template is never counted and
		// Spawn.count counts only its copies.
		wreck.SetActive(false);
		wreck.AddComponent<Spawn>();
		GameObject holder = Make("chest", 5, 5);
		PoolingObjects[] entries = new PoolingObjects[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject gem = Make("gem" + i);
			gem.SetActive(false);
			entries[i] = new PoolingObjects { objectPrefab = gem };
		}
		// Build sets the pool's entries before it wakes.
		Build<PoolManager>(holder, p => p.pooledObjects = entries);
		PickupHolder h = holder.AddComponent<PickupHolder>();
		h.positionShift = new Vector3(0, 1, 0);
		h.justOnePerEvent = true;
		h.wreck = wreck;
		set(h);
		Run(0.02f);
		return h;
	}

	static int Out(PickupHolder h)
	{
		int n = 0;
		for (int i = 0; i < h.pool.Pool.length; i++)
			n += ((GameObject)h.pool.Pool[i]).activeSelf ? 1 : 0;
		return n;
	}

	[Fact]
	public void AHolderEmitsOnePooledPickupPerTimerTickAtItsShiftedPosition()
	{
		PickupHolder h = Holder(x => { x.emittingCondition = EmittingType.byTimer; x.timer = 1; });
		// With a 1 s timer, one gem is out after 1.1 s at (5, 1, 5), the holder's (5, 0, 5) plus
		// the shift. After 3 more seconds all three are out, in pool order.
		Run(1.1f);
		Assert.Equal(1, Out(h));
		GameObject first = (GameObject)h.pool.Pool[0];
		Assert.Equal("(5.0, 1.0, 5.0)", first.transform.position.ToString());
		Run(3f);
		Assert.Equal(3, Out(h));
		Assert.Equal("gem2", ((GameObject)h.pool.Pool[2]).name);
	}

	[Fact]
	public void CollisionAndOpenEmitButLockedRefusesOpen()
	{
		PickupHolder h = Holder(x => x.emittingCondition = EmittingType.onCollision);
		Run(0.5f);
		Assert.Equal(0, Out(h));
		// Both colliders are added only now, so nothing collides during the first half second. The
		// rock at x = 5.5 overlaps the holder's box at x = 5.
		Box(h.gameObject);
		Box(Make("rock", 5.5f, 5));
		Run(0.04f);
		Assert.Equal(1, Out(h));
		// While locked, Open must emit nothing; once unlocked, Open emits one more gem.
		h.Locked(true);
		h.gameObject.SendMessage("Open");
		Run(0.04f);
		Assert.Equal(1, Out(h));
		h.Locked(false);
		h.gameObject.SendMessage("Open");
		Run(0.04f);
		Assert.Equal(2, Out(h));
	}

	[Fact]
	public void DamageEndsAHolderWithLifeReleasingAllItsLootAndItsWreck()
	{
		// Life 10 takes two hits of 6: after the first 4 is left and the holder stays, and the
		// second ends it. With justOnePerEvent off, all three gems come out along with one wreck
		// copy.
		PickupHolder h = Holder(x => { x.emittingCondition = EmittingType.onDestruction; x.justOnePerEvent = false; x.life = 10; });
		// The pool is kept in a local so it can still be read after the holder is destroyed.
		PoolManager pool = h.pool;
		h.gameObject.SendMessage("ApplyDamage", 6f);
		Run(0.04f);
		Assert.True(h);
		h.gameObject.SendMessage("ApplyDamage", 6f);
		Run(0.04f);
		Assert.False(h);
		for (int i = 0; i < 3; i++)
			Assert.True(((GameObject)pool.Pool[i]).activeSelf);
		Assert.Equal(1, Spawn.count);
	}

	[Fact]
	public void RandomOrderEmitsOneAtEachOpenAndNeverRunsOut()
	{
		// Eleven opens in random order must leave all three gems out and no more.
		PickupHolder h = Holder(x => { x.emittingCondition = EmittingType.onCollision; x.randomEmittingOrder = true; });
		h.Open();
		Run(0.04f);
		Assert.Equal(1, Out(h));
		for (int i = 0; i < 10; i++)
		{
			h.Open();
			Run(0.04f);
		}
		Assert.Equal(3, Out(h));
	}

	[Fact]
	public void APickupFliesToItsTargetSendsItsValueOrExpiresLeavingAWreck()
	{
		// Pickup copies its wreck as it is, so the wreck is an active object, counted once itself.
		GameObject debris = Make("debris", 100, 100);
		debris.AddComponent<Spawn>();
		Probe hero = Make("hero", 0, 0, tag: "Player").AddComponent<Probe>();
		Box(hero.gameObject);
		Pickup[] gems = new Pickup[2];
		for (int i = 0; i < 2; i++)
		{
			// Gem 0 starts 3 from the hero, inside activeDistance 5, and flies at 5 per second. On
			// reaching the hero it sends ApplyDamage 4, deactivates and leaves a wreck copy (count
			// 2). Gem 1 at 13 stays put until its 2 s lifetime ends, leaving a third count.
			gems[i] = Make("gem", 3 + i * 10, 0).AddComponent<Pickup>();
			Box(gems[i].gameObject, 0.5f, 0.5f, true);
			gems[i].target = hero.gameObject;
			gems[i].autoCollect = true;
			gems[i].activeDistance = 5;
			gems[i].speed = 5;
			gems[i].lifeTime = 2;
			gems[i].callFunction = "ApplyDamage";
			gems[i].sendValue = 4;
			gems[i].wreck = debris;
		}
		Run(1f);
		Assert.Equal(4f, hero.total);
		Assert.False(gems[0].gameObject.activeSelf);
		Assert.Equal(2, Spawn.count);
		Assert.True(gems[1]);
		Assert.Equal("(13.0, 0.0, 0.0)", gems[1].transform.position.ToString());
		Run(1.1f);
		Assert.False(gems[1]);
		Assert.Equal(3, Spawn.count);
	}
}
