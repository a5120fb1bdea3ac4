/*
 * Checks that a door's lock answers a code card by contact, a card bound to a key, and an
 * on-screen keypad. Door and Card build the pieces, and Run, Click and Tap step the frames. Keypad
 * buttons are found at fixed screen points in keys, and Entry reads the digits the keypad is
 * showing.
 */
using UnityEngine;
using Xunit;

public class DoorTests : Scene
{
	static DoorController Door()
	{
		// The door is a 2 by 2 trigger at the origin with code 42, so only a card coded 42 that is
		// moved onto the origin can open it.
		DoorController door = Make("door").AddComponent<DoorController>();
		Box(door.gameObject, 2, 2, true);
		door.code = 42;
		return door;
	}

	static CodeCard Card(int code, KeyCode key = KeyCode.None)
	{
		// Cards start at x = 5, clear of the door's trigger, so they touch it only once a test
		// moves them.
		CodeCard card = Make("card", 5, 0).AddComponent<CodeCard>();
		Box(card.gameObject);
		card.cardCode = code;
		// KeyCode.None makes a contact card; any other key means the lock should change only when
		// that key is pressed.
		card.applyByKey = key;
		return card;
	}

	[Fact]
	public void TheRightCardUnlocksByContactAndLocksOnExitAWrongOneDoesNothing()
	{
		DoorController door = Door();
		CodeCard wrong = Card(7);
		wrong.transform.position = Vector3.zero;
		Run(0.1f);
		Assert.True(door.locked);
		// The wrong card is moved away first so that it no longer overlaps the door when the right
		// card arrives.
		wrong.transform.position = new Vector3(9, 0, 0);
		CodeCard card = Card(42);
		card.transform.position = Vector3.zero;
		Run(0.1f);
		Assert.False(door.locked);
		card.transform.position = new Vector3(5, 0, 0);
		Run(0.1f);
		Assert.True(door.locked);
	}

	[Fact]
	public void ACardWithAKeyTogglesTheLockOnlyByTheKey()
	{
		DoorController door = Door();
		CodeCard card = Card(42, KeyCode.E);
		// This tap comes while the card is still away from the door, and the card is then moved in
		// without a tap, so neither alone unlocks it.
		Tap(KeyCode.E);
		card.transform.position = Vector3.zero;
		Run(0.1f);
		Assert.True(door.locked);
		Tap(KeyCode.E);
		Assert.False(door.locked);
		Tap(KeyCode.E);
		Assert.True(door.locked);
	}

	// The keypad's window sits at (20, 20); its buttons are 40 wide, ENTER is the wide one below 0.
	static readonly Vector2[] keys = { new Vector2(51, 235), new Vector2(50, 100), new Vector2(95, 100), new Vector2(140, 100), new Vector2(50, 145) };

	/// <summary>
	/// The display label is drawn at (30, 50) on several frames, so the last draw there holds the
	/// newest entry.
	/// </summary>
	static string Entry() => GUI.drawn.FindLast(d => d.rect.x == 30 && d.rect.y == 50).text;

	[Fact]
	public void TheKeypadOpensForThePlayerAndTheRightCodeUnlocks()
	{
		DoorController door = Door();
		CodeLock keypad = door.gameObject.AddComponent<CodeLock>();
		// The hero starts outside the trigger, so the keypad must stay hidden until the hero
		// reaches the origin.
		GameObject hero = Make("hero", 5, 0, tag: "Player");
		Box(hero);
		keypad.playerObject = hero;
		Run(0.1f);
		Assert.DoesNotContain(GUI.drawn, d => d.text == "ENTER CODE");
		hero.transform.position = Vector3.zero;
		Run(0.1f);
		Assert.Contains(GUI.drawn, d => d.text == "ENTER CODE");
		Click(keys[1].x, keys[1].y);
		Click(keys[3].x, keys[3].y);
		Assert.Equal("13", Entry());
		// This point acts as ENTER: the wrong code "13" resets the entry to "0" and leaves the
		// door locked, while "42" later unlocks it.
		Click(128, 235);
		Assert.Equal("0", Entry());
		Assert.True(door.locked);
		Click(keys[4].x, keys[4].y);
		Click(keys[2].x, keys[2].y);
		Click(128, 235);
		Assert.False(door.locked);
		Run(0.02f);
		Assert.DoesNotContain(GUI.drawn, d => d.text == "ENTER CODE");
	}

	[Fact]
	public void ATenthDigitClearsTheEntry()
	{
		DoorController door = Door();
		CodeLock keypad = door.gameObject.AddComponent<CodeLock>();
		keypad.playerObject = Make("hero");
		Box(keypad.playerObject);
		// No Run is needed first, because each Click steps a frame itself; nine digits are kept,
		// and a tenth resets the entry to "0".
		for (int i = 0; i < 9; i++)
			Click(keys[3].x, keys[3].y);
		Assert.Equal("333333333", Entry());
		Click(keys[3].x, keys[3].y);
		Assert.Equal("0", Entry());
	}
}
