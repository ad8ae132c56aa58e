/*
 * These tests drive the UI through a scripted game driver. Game.Play starts each test. Game.Run
 * takes commands such as click, key, wait and look, and returns what was printed; look lists
 * visible labels as path-and-text lines. Toast and Send are shortcuts for toast checks, and Widget
 * builds sized objects for the layout tests. The tests cover toast queueing and types, prompt
 * contents and buttons, the test components that raise prompts and toasts, grid and button layout,
 * and enable callbacks.
 */
using UnityEngine;
using Xunit;

public class UiTests
{
	/// <summary>
	/// Joins with newlines only the look lines that start with "UI/Toast/". An empty result means
	/// no toast label is visible, and one visible label gives a string like "UI/Toast/Label: one".
	/// </summary>
	static string Toast() { return string.Join("\n", System.Array.FindAll(Host.Look(), l => l.StartsWith("UI/Toast/"))); }

	/// <summary>
	/// The 0.02 s wait after the request lets it take effect before the caller inspects the
	/// display.
	/// </summary>
	static void Send(ToastType type, float seconds, string message)
	{
		MA.Toast(type, seconds, message);
		Game.Run("wait 0.02");
	}

	[Fact]
	public void ToastsQueueKeepOnOverrideAndClear()
	{
		Game.Play();
		// After Next and 3 s no toast is visible, so every later check starts from an empty
		// display.
		Game.Run("click Next", "wait 3");
		Assert.Equal("", Toast());
		// Two Normal toasts of 1 s each: only "one" shows at first, and "two" waits behind it.
		Send(ToastType.Normal, 1, "one");
		Send(ToastType.Normal, 1, "two");
		Game.Run("wait 0.02");
		var label = Game.Find<UILabel>("Label");
		Assert.Equal("UI/Toast/Label: one", Toast());
		// Right after appearing, the label's alpha is below 1, and it reaches 1 within 0.5 s.
		Assert.True(label.alpha < 1);
		Game.Run("wait 0.5");
		Assert.Equal(1, label.alpha);
		// Even with timeScale at 0, a 0.6 s wait moves the display on to "two". Toast timing
		// therefore ignores scaled time: "one" has been up about 0.06 + 0.5 + 0.6 s, which is more
		// than its 1 s.
		Time.timeScale = 0;
		Game.Run("wait 0.6");
		Assert.Equal("UI/Toast/Label: two", Toast());
		Time.timeScale = 1;
		Assert.Equal(new Color(0.2f, 0.2f, 0.2f), Game.Find<UISprite>("Background").color);
		// By now "two" has had more than its 1 s and nothing else is queued, so the display
		// empties.
		Game.Run("wait 1.5");
		Assert.Equal("", Toast());
		// A KeepOn toast with 0 s turns the background red. It stays up: a Normal toast sent after
		// it is still not shown 5 s later.
		Send(ToastType.KeepOn, 0, "Network error");
		Assert.Equal(Color.red, Game.Find<UISprite>("Background").color);
		Send(ToastType.Normal, 1, "queued");
		Game.Run("wait 5");
		Assert.Equal("UI/Toast/Label: Network error", Toast());
		// An Overide toast replaces the KeepOn one at once.
		Send(ToastType.Overide, 1, "now");
		Game.Run("wait 0.02");
		Assert.Equal("UI/Toast/Label: now", Toast());
		// A message containing "[clear]" leaves no toast visible after 0.5 s, although it asks for
		// 5 s.
		Send(ToastType.Normal, 5, "stop [clear]");
		Game.Run("wait 0.5");
		Assert.Equal("", Toast());
	}

	[Fact]
	public void APromptShowsTheLatestRequestWithItsButtons()
	{
		Game.Play();
		var target = Game.Find<TestPrompt>("TestPrompt");
		Game.Run("click Next", "wait 0.5");
		// Only the last assignment to CurPrompt is displayed; the text "Old" must be absent.
		MA.CurPrompt = new APrompt("Old", "gone");
		// CancelAndMethods with two labels gives three buttons: CANCEL at index 0, then A and B.
		// The target and method-name arrays line up with the labels.
		MA.CurPrompt = new APrompt(PromptStyle.CancelAndMethods, "Pick", "one of them", new[] { "A", "B" }, new MonoBehaviour[] { target, target }, new[] { "Test", "Test2" });
		string shown = Game.Run("wait 0.5", "look");
		Assert.Contains("UI/Prompt/Panel/Message: Pick\n[sub][80]one of them[/sub][ff]\n", shown);
		Assert.DoesNotContain("Old", shown);
		Assert.Contains("Buttons/0 butt/Label: CANCEL\n", shown);
		Assert.Contains("Buttons/1 butt/Label: A\n", shown);
		Assert.Contains("Buttons/2 butt/Label: B\n", shown);
		// Only button 1 has its bg child active, and buttons 1 and 2 sit at x 333 and 666, a step
		// of 333.
		Assert.True(GameObject.Find("1 butt").transform.FindChild("bg").gameObject.activeSelf);
		Assert.False(GameObject.Find("2 butt").transform.FindChild("bg").gameObject.activeSelf);
		Assert.Equal(333, GameObject.Find("1 butt").transform.localPosition.x);
		Assert.Equal(666, GameObject.Find("2 butt").transform.localPosition.x);
		// Clicking button 2 prints "Test2", the method name at array index 1, so button i+1 calls
		// the method at index i.
		Assert.Contains("Test2", Game.Run("click 2 butt"));
		// The two-argument APrompt gives a single OK button built from MCButton, with no numbered
		// buttons. Clicking OK removes the prompt.
		MA.CurPrompt = new APrompt("Done", "");
		string ok = Game.Run("wait 0.5", "look");
		Assert.Contains("UI/Prompt/Panel/Message: Done\n", ok);
		Assert.Contains("Buttons/MCButton(Clone)/Label: OK", ok);
		Assert.DoesNotContain("butt/Label", ok);
		Assert.DoesNotContain("UI/Prompt", Game.Run("click MCButton(Clone)", "wait 0.5", "look"));
	}

	[Fact]
	public void TestPromptKeysRaiseTheirPrompts()
	{
		Game.Play();
		Game.Run("click Next");
		string t = Game.Run("key T", "wait 0.5", "look");
		Assert.Contains("Message: NBNVN BDAFLKSDNS DVS<DMV\n", t);
		// T's prompt maps button 1 to Test and button 2 to Test2, as the printed output shows.
		Assert.Equal("Test\n", Game.Run("click 1 butt"));
		Assert.Equal("Test2\n", Game.Run("click 2 butt"));
		Assert.Contains("Message: JHJHB JNKJS NCLKSNCL KSM CLKHGYS CGHJS\n\n", Game.Run("key Y", "wait 0.5", "look"));
		Assert.Contains("Message: NBNVN\nBDAFLKSDNS DVSD MV\n[sub][80]sdsfbxcvbxcxcvzvcxzvzxvxzvxzvczx\n", Game.Run("key U", "wait 0.5", "look"));
		Assert.Contains("Message: NBNVN\nBDAFLKSDNS DVSD MV\n[sub][80]sdsfbxcvbxxzvxzvczx\n", Game.Run("key I", "wait 0.5", "look"));
		// O's prompt shows subtext and falls back to the single OK button.
		string o = Game.Run("key O", "wait 0.5", "look");
		Assert.Contains("[sub][80]sdsfbxcv bxxzvxcvbx cxcvzvcx\n", o);
		Assert.Contains("MCButton(Clone)/Label: OK", o);
	}

	[Fact]
	public void TestToastSendsItsFourToastsOnTime()
	{
		Game.Play();
		Game.Run("click Next", "wait 2.5");
		// The waits below add up: the toasts are checked at about 2.1, 6.1, 11.1 and 12.1 s after
		// the component is added.
		new GameObject("TestToast").AddComponent<TestToast>();
		Assert.StartsWith("UI/Toast/Label: Normal 2 sec", Game.Run("wait 2.1", "look").Trim());
		Assert.StartsWith("UI/Toast/Label: Normal 10 sec", Game.Run("wait 4", "look").Trim());
		Assert.StartsWith("UI/Toast/Label: Normal 10 sec", Game.Run("wait 5", "look").Trim());
		Assert.StartsWith("UI/Toast/Label: Overide 2 sec", Game.Run("wait 1", "look").Trim());
	}

	/// <summary>
	/// Counts OnReArrange calls, so tests can check how many layout passes actually ran.
	/// </summary>
	class Counting : MContainer
	{
		public int layouts;
		protected override void OnReArrange() { layouts++; }
	}

	/// <summary>
	/// Creates an object with an optional parent and adds a UIWidget of the given size before
	/// attaching T.
	/// </summary>
	static T Widget<T>(string name, GameObject parent, int width, int height) where T : Component, new()
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		var wg = go.AddComponent<UIWidget>();
		wg.width = width;
		wg.height = height;
		return go.AddComponent<T>();
	}

	[Fact]
	public void GridsLayOutTheirCellsInNameOrder()
	{
		Game.Play();
		var root = new GameObject("Root");
		// The cells are created in reverse name order ("2 c" first), but layout places "0 a" at x
		// 0, "1 b" at 100 and "2 c" at 200. Each cell gets 300 / 3 = 100 width and the full 100
		// height.
		var grid = Widget<MCGrid>("Grid", root, 300, 100);
		grid.type = MCGrid.GridType.Horizontal;
		Widget<MCWidget>("2 c", grid.gameObject, 50, 40);
		Widget<MCWidget>("1 b", grid.gameObject, 50, 40);
		var first = Widget<Counting>("0 a", grid.gameObject, 50, 40);
		Widget<Counting>("nested", first.gameObject, 10, 10);
		grid.ReArrange();
		Game.Run("wait 0.1");
		Assert.Equal(new Vector3(0, 0, 0), first.transform.localPosition);
		Assert.Equal(100, first.wg.width);
		Assert.Equal(100, first.wg.height);
		Assert.Equal(100, GameObject.Find("1 b").transform.localPosition.x);
		Assert.Equal(200, GameObject.Find("2 c").transform.localPosition.x);
		// Arranging the grid triggers one layout in the child container, and the child's own
		// nested child stays at x 0.
		Assert.Equal(1, first.layouts);
		Assert.Equal(0, GameObject.Find("nested").transform.localPosition.x);

		// Vertical grid with 10 padding: cell height 85 = (200 - 3×10) / 2, the top cell sits at
		// (10, -10), and "b" at y = -10 - 85 - 10 = -105.
		var column = Widget<MCGrid>("Column", root, 100, 200);
		column.type = MCGrid.GridType.Vertical;
		column.pad = new Vector2(10, 10);
		var top = Widget<Counting>("a", column.gameObject, 50, 40);
		Widget<Counting>("b", column.gameObject, 50, 40);
		// Two direct requests plus the column's pass before the wait still produce a single
		// layout.
		top.ReArrange();
		top.ReArrange();
		column.ReArrange();
		Game.Run("wait 0.2");
		Assert.Equal(new Vector3(10, -10, 0), top.transform.localPosition);
		Assert.Equal(85, top.wg.height);
		Assert.Equal(100, top.wg.width);
		Assert.Equal(-105, GameObject.Find("b").transform.localPosition.y);
		Assert.Equal(1, top.layouts);

		// Reactivating an object with rootRearrange set lays it out only after a delay: no layout
		// at 0.02 s, one after another 0.1 s.
		var auto = Widget<Counting>("auto", root, 10, 10);
		auto.rootRearrange = true;
		auto.gameObject.SetActive(false);
		auto.gameObject.SetActive(true);
		Game.Run("wait 0.02");
		Assert.Equal(0, auto.layouts);
		Game.Run("wait 0.1");
		Assert.Equal(1, auto.layouts);
	}

	[Fact]
	public void ButtonsSizeTheirContentAndFollowTheirToggle()
	{
		Game.Play();
		// An icon-only button of 100×40 grows its 20-wide icon to 24 and centres it at (50, -20).
		var iconOnly = Widget<MCButton>("IconOnly", null, 100, 40);
		var icon = new GameObject("icon").AddComponent<UISprite>();
		icon.transform.parent = iconOnly.transform;
		icon.width = icon.height = 20;
		// With both icon and label on a 200×50 button, the icon becomes 40 wide at (30, -25) and
		// the label 100 wide at x 110. A label-only 100×40 button makes its label 90×32.
		var both = Widget<MCButton>("Both", null, 200, 50);
		var bothIcon = Widget<UISprite>("icon", both.gameObject, 20, 20);
		var bothLabel = Widget<UILabel>("Label", both.gameObject, 10, 10);
		var labelOnly = Widget<MCButton>("LabelOnly", null, 100, 40);
		var label = Widget<UILabel>("Label", labelOnly.gameObject, 10, 10);
		var toggle = Widget<MCButton>("Toggle", null, 40, 40);
		toggle.type = MCButton.ButtType.Toggle;
		toggle.nameToggIconOn = "on";
		toggle.nameToggIconOff = "off";
		var togIcon = Widget<UISprite>("togIcon", toggle.gameObject, 10, 10);
		var radio = Widget<MCButton>("Radio", null, 40, 40);
		radio.type = MCButton.ButtType.Radio;
		radio.colContentOn = Color.red;
		radio.colContentOff = Color.white;
		var mark = Widget<UISprite>("mark", radio.gameObject, 10, 10);
		var radioLabel = Widget<UILabel>("Label", radio.gameObject, 10, 10);
		// The toggle shows its "off" sprite until clicked. The radio, in group 7 and with a
		// collider, hides its mark until clicked, then colours its label with colContentOn.
		toggle.gameObject.AddComponent<UIToggle>();
		radio.gameObject.AddComponent<UIToggle>().group = 7;
		radio.gameObject.AddComponent<Collider>();
		foreach (var b in new[] { iconOnly, both, labelOnly, toggle, radio }) b.ReArrange();
		Game.Run("wait 0.1");
		Assert.Equal(24, icon.width);
		Assert.Equal(new Vector3(50, -20, 0), icon.transform.localPosition);
		Assert.Equal(40, bothIcon.width);
		Assert.Equal(new Vector3(30, -25, 0), bothIcon.transform.localPosition);
		Assert.Equal(100, bothLabel.width);
		Assert.Equal(110, bothLabel.transform.localPosition.x);
		Assert.Equal(90, label.width);
		Assert.Equal(32, label.height);
		Assert.Equal("off", togIcon.spriteName);
		Assert.False(mark.gameObject.activeSelf);
		Game.Run("click Toggle", "click Radio");
		Assert.Equal("on", togIcon.spriteName);
		Assert.True(mark.gameObject.activeSelf);
		Assert.Equal(Color.red, radioLabel.color);
		// GrayOut(true) disables the collider and sets alpha 0.3; GrayOut(false) brings alpha back
		// to 1.
		radio.GrayOut(true);
		Assert.False(radio.collie.enabled);
		Assert.Equal(0.3f, radio.wg.alpha);
		radio.GrayOut(false);
		Assert.Equal(1, radio.wg.alpha);
	}

	[Fact]
	public void TestOnDisablePrintsOnEachEnable()
	{
		Game.Play();
		var go = new GameObject("Probe");
		go.AddComponent<TestOnDisable>();
		go.SetActive(false);
		go.SetActive(true);
		// The component prints "OnEnable" once when added and again on reactivation; the
		// deactivation prints nothing.
		Assert.Equal("OnEnable\nOnEnable\n", Game.Run());
	}
}
