// Rules of the frame stack: show, hide, focus, a pause before the day's timer.
using Lanretor.UI;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots a fresh game with Play.Boot and drives PPFrameManager directly. Time is advanced
/// with Engine.Run or Engine.Step, so show and hide animations have run before frame state is
/// checked.
/// </summary>
public class FrameRuleTests
{
	static Frame NewFrame()
	{
		// Every call instantiates a new copy of the AboutFrame prefab, so each show pushes a
		// distinct Frame that Assert.Same can tell apart from the others.
		return Object.Instantiate(Resources.Load<GameObject>("AboutFrame")).GetComponent<Frame>();
	}

	// Counts the hide reports that reach the stack's callback.
	class Hides : IFrameDelegate
	{
		/// <summary>
		/// FrameWillHide and FrameDidHide both increment this, so one complete hide of one frame
		/// counts 2.
		/// </summary>
		public int count;
		public void FrameWillShow(Frame frame) { }
		public void FrameDidShow(Frame frame) { }
		public void FrameWillHide(Frame frame) { count++; }
		public void FrameDidHide(Frame frame) { count++; }
		public void FrameDidFocus(Frame frame) { }
		public void FrameDidUnfocus(Frame frame) { }
	}

	[Fact]
	public void ShowingHidesTheFrameBelowAndHidingDestroysTheTopAndReshowsIt()
	{
		Play.Boot();
		PPFrameManager stack = PPFrameManager.Instance;
		Frame menu = stack.CurrentFrame;
		Frame about = NewFrame();
		stack.Show(about);
		Engine.Run(2f);
		Assert.Same(about, stack.FrameFromTop(0));
		Assert.Same(menu, stack.FrameFromTop(1));
		Assert.Equal(Frame.FrameState.Shown, about.state);
		Assert.Equal(Frame.FrameState.Hidden, menu.state);
		Assert.False(menu.isFocused);

		// The callback is installed only after the show has finished, so only the hide's reports
		// reach the counter.
		Hides hides = new Hides();
		stack.callback = hides;
		stack.HideCurrent();
		Engine.Run(2f);
		// Two reports means one WillHide and one DidHide, which belong to the about frame alone.
		// The reshown menu adds no hide report.
		Assert.Equal(2, hides.count);
		// Unity's overloaded == treats a destroyed object as null, so this passes only if the
		// hidden top frame was destroyed rather than kept on the stack.
		Assert.True(about == null);
		Assert.Same(menu, stack.CurrentFrame);
		Assert.Equal(Frame.FrameState.Shown, menu.state);
		Assert.True(menu.isFocused);
	}

	[Fact]
	public void AFrameReshownAsItsHideEndsIsHiddenAgainByTheNextFrame()
	{
		Play.Boot();
		PPFrameManager stack = PPFrameManager.Instance;
		Frame below = Object.Instantiate(Resources.Load<GameObject>("Comics")).GetComponent<Frame>();
		stack.Show(below);
		Engine.Run(2f);
		// Refocused as its hide's animation has ended and its DidHide is a frame away, then covered
		// again while it shows.
		stack.Show(NewFrame());
		// A single step at 30 frames per second lets the new frame begin covering `below` before
		// it is hidden again.
		Engine.Step(1f / 30f);
		stack.HideCurrent();
		Engine.Step(1f / 30f);
		// This third show arrives while `below` is showing again. The asserts expect it to end
		// Hidden and not interactable, rather than being left Shown by the late DidHide.
		stack.Show(NewFrame());
		Engine.Run(2f);
		Assert.Equal(Frame.FrameState.Hidden, below.state);
		// interactable being false shows that input is blocked on the covered frame, not only that
		// its state flag is Hidden.
		Assert.False(below.menuGroup.interactable);
	}

	[Fact]
	public void OnTopAndShouldHideKeepTheFrameBelowVisibleAndHideToIdentifierPopsDownToIt()
	{
		Play.Boot();
		PPFrameManager stack = PPFrameManager.Instance;
		Frame menu = stack.CurrentFrame;
		Frame first = NewFrame();
		// ShowOnTop leaves the menu Shown underneath it, as the next assert checks.
		stack.ShowOnTop(first);
		Engine.Run(2f);
		Assert.Equal(Frame.FrameState.Shown, menu.state);
		// With shouldHide false on `first`, Show(second) leaves `first` Shown but takes its focus.
		first.shouldHide = false;
		Frame second = NewFrame();
		stack.Show(second);
		Engine.Run(2f);
		Assert.Equal(Frame.FrameState.Shown, first.state);
		Assert.False(first.isFocused);

		// Every frame above the menu, here `first` and `second`, is popped and destroyed in one
		// call, and the menu becomes current and Shown again.
		stack.HideToIdentifier(menu.Identifier);
		Engine.Run(2f);
		Assert.True(first == null && second == null);
		Assert.Same(menu, stack.CurrentFrame);
		Assert.Equal(Frame.FrameState.Shown, menu.state);
	}

	[Fact]
	public void APauseBeforeTheDaysTimerHoldsTheDayUntilResume()
	{
		Play.Boot();
		PlayerData.Instance.SetKeyValue("VENUE0_DAYS", 1);
		PPFrameManager.Instance.NavigateToScene("Game");
		RuleKit.Until(() => RuleKit.IsShown("GAMEFRAME"));
		Play.Do("tap PauseButton", "wait 5");
		Assert.Equal("PAUSEFRAME", PPFrameManager.Instance.CurrentFrame.Identifier);
		// During the 5 seconds on the pause frame no Customer exists. After Resume and 10 more
		// seconds one does, so the start of the day waits on the pause.
		Assert.Null(Object.FindObjectOfType<Customer>());
		Play.Do("tap PauseFrame/Resume", "wait 10");
		Assert.NotNull(Object.FindObjectOfType<Customer>());
	}
}
