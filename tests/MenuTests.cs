/*
 * Checks menu window navigation by button actions, the pause key, and message windows that show
 * phrases by timer or trigger. Menu builds three windows with identical button rows and a
 * MenuManager made through Build, then steps one frame. Press clicks button n and steps a frame.
 * Open reports the enabled windows as a string such as "01".
 */
using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
	MenuWindow[] windows;
	MenuManager menu;

	// Three windows, each with the same buttons in a row 40 pixels from the top: button n sits at
	// x = 100 n and does actions[n] with its parameter.
	void Menu(params (MenuAction action, float parameter)[] actions)
	{
		windows = new MenuWindow[3];
		for (int w = 0; w < 3; w++)
		{
			windows[w] = Make("window" + w).AddComponent<MenuWindow>();
			// Element 0 is the title label, so button b sits at Elements[b + 1].
			windows[w].Elements = new MenuElement[actions.Length + 1];
			windows[w].Elements[0] = new MenuElement { caption = "title" + w, rect = new Rect(0, 0, 100, 20) };
			for (int b = 0; b < actions.Length; b++)
				windows[w].Elements[b + 1] = new MenuElement { caption = "b" + b, isButton = true, rect = new Rect(100 * b, 40, 80, 20), action = actions[b].action, actionParameter = actions[b].parameter };
		}
		// After this first frame only window 0 is open and its title is drawn.
		menu = Build<MenuManager>(Make("menu"), m => m.windows = windows);
		Run(0.02f);
	}

	void Press(int button)
	{
		// The point (100 n + 10, 50) from the top lies inside button n's rect, which spans x 100 n
		// to 100 n + 80 and y 40 to 60.
		Click(100 * button + 10, 50);
		Run(0.02f);
	}

	string Open() => string.Concat(windows[0].enabled ? "0" : "", windows[1].enabled ? "1" : "", windows[2].enabled ? "2" : "");

	[Fact]
	public void ClickedButtonsWalkTheWindowsAsTheirActionsSay()
	{
		Menu((MenuAction.close_GoToNextWindow, 0), (MenuAction.GoToWindow, 0), (MenuAction.close, 0), (MenuAction.close_GoToWindow, 2), (MenuAction.GoToPreviousWindow, 0), (MenuAction.close_MenuManager, 0));
		Assert.Equal("0", Open());
		Assert.Contains(GUI.drawn, d => d.text == "title0");
		// Trace: close_GoToNextWindow leaves "1"; GoToWindow 0 opens 0 beside it ("01", active 0);
		// close_GoToWindow 2 leaves "2"; GoToPreviousWindow adds 1 ("12"); close_MenuManager
		// closes everything and disables the manager.
		Press(0);
		Assert.Equal("1", Open());
		Press(1);
		Assert.Equal("01", Open());
		Assert.Equal(0, menu.activeWindow);
		// Both open windows hold the clicked button; the lower one's action is performed.
		Press(2);
		Assert.Equal("1", Open());
		Press(3);
		Assert.Equal("2", Open());
		Press(4);
		Assert.Equal("12", Open());
		Press(5);
		Assert.Equal("", Open());
		Assert.False(menu.enabled);
	}

	[Fact]
	public void NextAtTheLastPreviousAtTheFirstAndATargetOutOfRangeOnlyClose()
	{
		Menu((MenuAction.close_GoToPreviousWindow, 0), (MenuAction.close_GoToNextWindow, 0), (MenuAction.close_GoToWindow, 5), (MenuAction.GoToWindow, 5), (MenuAction.GoToNextWindow, 0));
		// From window 0, close_GoToPreviousWindow only closes. Likewise, close_GoToNextWindow from
		// the last window gives "".
		Press(0);
		Assert.Equal("", Open());
		windows[2].enabled = true;
		Press(1);
		Assert.Equal("", Open());
		windows[1].enabled = true;
		// A target of 5 is out of range, so GoToWindow leaves window 1 as it was and
		// close_GoToWindow only closes it. Next from the last window keeps "2".
		Press(3);
		Assert.Equal("1", Open());
		Press(2);
		Assert.Equal("", Open());
		windows[2].enabled = true;
		Press(4);
		Assert.Equal("2", Open());
	}

	[Fact]
	public void ThePauseKeyStopsTimeAndTogglesTheWindow()
	{
		MenuWindow window = Make("pause").AddComponent<MenuWindow>();
		window.enabled = false;
		window.gameObject.AddComponent<OpenByButton>();
		Tap(KeyCode.Escape);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(window.enabled);
		float paused = Time.time;
		// With timeScale 0, half a second of frames must leave Time.time unchanged.
		Run(0.5f);
		Assert.Equal(paused, Time.time);
		Tap(KeyCode.Escape);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(window.enabled);
	}

	// A message window whose label is element 0.
	static SimpleMessage_Manager Messages()
	{
		MenuWindow window = Make("messages").AddComponent<MenuWindow>();
		// The single element is the label the manager writes its phrase into.
		window.Elements = new[] { new MenuElement { rect = new Rect(0, 500, 300, 40) } };
		SimpleMessage_Manager messages = window.gameObject.AddComponent<SimpleMessage_Manager>();
		messages.phrases = new[] { "Hello", "Find the key" };
		messages.showingTime = 1;
		return messages;
	}

	static bool Shows(string phrase) => GUI.drawn.Exists(d => d.text == phrase);

	[Fact]
	public void APhraseShowsByTimerAndByTriggerAndHidesAfterItsTime()
	{
		SimpleMessage_Manager messages = Messages();
		SimpleMessage_Timer timer = Make("timer").AddComponent<SimpleMessage_Timer>();
		timer.messageManager = messages;
		timer.phraseID = 1;
		timer.timeDelay = 0.5f;
		// With a 0.5 s delay the phrase is absent at 0.4 s and shown at 0.6 s. After its 1 s
		// showing time the window closes.
		Run(0.4f);
		Assert.False(Shows("Find the key"));
		Run(0.2f);
		Assert.True(Shows("Find the key"));
		Run(1f);
		Assert.False(messages.window.enabled);
		SimpleMessage_Trigger trigger = Make("doorway", 5, 0).AddComponent<SimpleMessage_Trigger>();
		trigger.messageManager = messages;
		Box(trigger.gameObject, 1, 1, true);
		Box(Make("hero", 5, 0, tag: "Player"));
		Run(0.04f);
		Assert.True(Shows("Hello"));
		// The hero overlapping the trigger shows phrase 0, and the trigger must then be destroyed.
		Assert.False(trigger);
		// Index 2 is past both phrases; the window must still be closed after the showing time.
		messages.ShowPhrase(2);
		Run(1.1f);
		Assert.False(messages.window.enabled);
	}
}
