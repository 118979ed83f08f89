// Shared steps of the rule tests: a day in the Game scene as the start reaches it, frame stepping, serialized fields.
using System;
using System.Reflection;
using Lanretor.UI;
using UnityEngine;
using Xunit;

public static class RuleKit
{
	// Boots on a fresh save with the venue's days set, goes to "Game" as VenueFrame does, holds the waves of customers and runs to the day's start.
	public static void ToDay(int days, Action<PlayerData> save = null)
	{
		Play.Boot();
		PlayerData.Instance.SetKeyValue("VENUE0_DAYS", days);
		if (save != null)
			save(PlayerData.Instance);
		PPFrameManager.Instance.NavigateToScene("Game");
		Until(() => UnityEngine.Object.FindObjectOfType<CustomerArea>() != null);
		Tutorial("PauseCustomerWalkin", "IsPaused", "true");
		Until(() => IsShown("GAMEFRAME"));
		Engine.Run(1.5f);
	}

	// Ends the day as time running out does; the evaluation shows once the counter is empty.
	public static void EndDay()
	{
		GameManager.Instance.ForceEndDay();
		Until(() => IsShown("EVALFRAME"), 120f);
	}

	public static bool IsShown(string id)
	{
		Frame top = PPFrameManager.Instance.CurrentFrame;
		return top != null && top.Identifier == id && top.state == Frame.FrameState.Shown;
	}

	public static void Until(Func<bool> done, float seconds = 30f)
	{
		for (int i = 0; i < seconds * 30 && !done(); i++)
			Engine.Step(1f / 30f);
		Assert.True(done());
	}

	public static void Tutorial(string action, params string[] pairs)
	{
		ActionSearchTable table = new ActionSearchTable();
		for (int i = 0; i < pairs.Length; i += 2)
			table.table.Add(new ActionKeyPair { key = pairs[i], value = pairs[i + 1] });
		EventManager.Instance.TriggerEvent(new TutorialActionEvent(action, table));
	}

	// A customer with a preset order walks to spot 1 through the tutorial's action, with patience held.
	public static void PresetCustomer(string orders)
	{
		Tutorial("SpawnCustomer", "Index", "1", "RaceKey", "human", "Orders", orders, "Direction", "LTR");
		Tutorial("PauseCustomerPatience", "IsPaused", "true");
		Engine.Run(8f);
	}

	public static void Set(object target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) {
				f.SetValue(target, value);
				return;
			}
		}
		throw new ArgumentException(field);
	}
}
