// Rules of the frame stack (show, hide, focus) and of the event manager (once, changes during a dispatch).
using System.Collections.Generic;
using Lanretor.UI;
using UnityEngine;
using Xunit;

public class FrameRuleTests
{
	class RuleEvent : GameEvent
	{
	}

	static Frame NewFrame()
	{
		return Object.Instantiate(Resources.Load<GameObject>("AboutFrame")).GetComponent<Frame>();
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

		stack.HideCurrent();
		Engine.Run(2f);
		Assert.True(about == null);
		Assert.Same(menu, stack.CurrentFrame);
		Assert.Equal(Frame.FrameState.Shown, menu.state);
		Assert.True(menu.isFocused);
	}

	[Fact]
	public void OnTopAndShouldHideKeepTheFrameBelowVisibleAndHideToIdentifierPopsDownToIt()
	{
		Play.Boot();
		PPFrameManager stack = PPFrameManager.Instance;
		Frame menu = stack.CurrentFrame;
		Frame first = NewFrame();
		stack.ShowOnTop(first);
		Engine.Run(2f);
		Assert.Equal(Frame.FrameState.Shown, menu.state);
		first.shouldHide = false;
		Frame second = NewFrame();
		stack.Show(second);
		Engine.Run(2f);
		Assert.Equal(Frame.FrameState.Shown, first.state);
		Assert.False(first.isFocused);

		stack.HideToIdentifier(menu.Identifier);
		Engine.Run(2f);
		Assert.True(first == null && second == null);
		Assert.Same(menu, stack.CurrentFrame);
		Assert.Equal(Frame.FrameState.Shown, menu.state);
	}

	[Fact]
	public void AOnceListenerHearsOneEventEvenWhenAddedTwice()
	{
		Play.Boot();
		int heard = 0;
		EventManager.EventDelegate<RuleEvent> once = e => heard++;
		EventManager.Instance.AddListenerOnce(once);
		EventManager.Instance.AddListenerOnce(once);
		GameEvent sent = new RuleEvent();
		EventManager.Instance.TriggerEvent(sent);
		EventManager.Instance.TriggerEvent(sent);
		Assert.Equal(1, heard);
	}

	[Fact]
	public void AListenerRemovedDuringADispatchIsSkippedAndOneAddedWaitsForTheNext()
	{
		Play.Boot();
		List<string> heard = new List<string>();
		EventManager.EventDelegate<RuleEvent> second = e => heard.Add("second");
		EventManager.EventDelegate<RuleEvent> late = e => heard.Add("late");
		EventManager.EventDelegate<RuleEvent> first = e => {
			heard.Add("first");
			EventManager.Instance.RemoveListener(second);
			EventManager.Instance.AddListener(late);
		};
		EventManager.Instance.AddListener(first);
		EventManager.Instance.AddListener(second);
		EventManager.Instance.TriggerEvent(new RuleEvent());
		EventManager.Instance.TriggerEvent(new RuleEvent());
		Assert.Equal(new[] { "first", "first", "late" }, heard);
	}
}
