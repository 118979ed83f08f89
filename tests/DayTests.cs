// Jobs J5 (a day), J6 (the basic drink), J8 (end of day), J9 (pause) and J18 (music and sounds), played from the start.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DayTests
{
	// A fresh save through the comics and the map to the first day's pregame card.
	internal static void ToFirstDay()
	{
		Play.Boot();
		Play.Do("tap Play", "wait 5", "tap Next", "wait 8", "tap MapCanvas/MapVenueLabel/Name", "wait 2", "tap VenueFrame/Panel/Play", "wait 3");
	}

	/// <summary>
	/// The identifier of the frame PPFrameManager gives at index 0 from the top, which the tests
	/// compare with names such as PREGAMEFRAME.
	/// </summary>
	internal static string Top()
	{
		return PPFrameManager.Instance.FrameFromTop(0).Identifier;
	}

	/// <summary>
	/// Drags from the cup area to the red dispenser, then the mixing cup in work slot 0 onto the
	/// first customer's serving cup, then taps Tip, waiting after each step; on day one this is
	/// expected to count one customer served.
	/// </summary>
	internal static void ServeTheRedOrder()
	{
		Play.Do("drag UpgradeManager/CupArea UpgradeManager/DispenserManager/Red/Dispenser", "wait 3",
			"drag UpgradeManager/WorkArea/Slot0/MixingCup CustomerArea/Walkers/Customer/Cups/Cup0/ServingCup", "wait 2", "tap Tip", "wait 2");
	}

	static AudioSource Music()
	{
		return Play.Find("BGMPlayer").GetComponent<AudioSource>();
	}

	/// <summary>
	/// Gives only the clip's name, so it shows which sound was last assigned, not whether it still
	/// plays.
	/// </summary>
	static string Sound(string path)
	{
		return Play.Find(path).GetComponent<AudioSource>().clip.name;
	}

	[Fact]
	public void ADayShowsItsCardServesToItsMusicEndsWhenTimeIsUpAndIsCountedAndSaved()
	{
		ToFirstDay();
		Assert.Equal("PREGAMEFRAME", Top());
		Assert.Equal("Starluck", Play.Text("PregameFrame/Level"));
		Assert.Equal("DAY 1", Play.Text("PregameFrame/Day"));
		Assert.Equal("Serve 2 customers", Play.Text("PregameFrame/Goal"));
		Assert.Equal("day_start", Sound("GameManager"));

		Play.Do("wait 9");
		Assert.Equal("GAMEFRAME", Top());
		Assert.Equal("starluck_theme", Music().clip.name);
		Assert.True(Music().isPlaying);
		Assert.NotNull(Play.Find("CustomerArea/Walkers/Customer/Cups/Cup0/ServingCup"));
		Assert.NotNull(Play.Find("OrderBubble/Orders/CupThumb"));
		Assert.Equal("0", Play.Text("GameFrame/CoinPanel/Coins"));

		ServeTheRedOrder();
		Assert.Equal("1", Play.Text("GameFrame/CustomerPanel/Served"));
		Assert.Equal("7", Play.Text("GameFrame/CoinPanel/Coins"));
		Play.Do("wait 20");
		// Patience is sampled twice, five seconds apart, and the bar's fill must go down in
		// between.
		Image patience = Play.Find("OrderBubble/Patience/Fill").GetComponent<Image>();
		float left = patience.fillAmount;
		Play.Do("wait 5");
		Assert.True(patience.fillAmount < left);

		// These 150 seconds must outlast the time left in the day.
		Play.Do("wait 150");
		Assert.Equal("EVALFRAME", Top());
		Assert.Equal("day_end", Sound("GameManager"));
		Assert.False(Music().isPlaying);
		Assert.Equal("DAY 1 COMPLETED", Play.Text("EvalFrame/Day"));
		Assert.Equal("1", Play.Text("EvalFrame/Customers/Value1"));
		Assert.Equal("3", Play.Text("EvalFrame/Customers/Value2"));
		Assert.Equal("5", Play.Text("EvalFrame/Tips/Value"));
		// Kept as text, then parsed to a float and compared with the coins loaded after the reboot
		// below.
		string balance = Play.Text("EvalFrame/Balance/Value");
		Assert.Equal(1, PlayerData.Instance.LevelForKey("VENUE0_DAYS"));

		Play.Do("tap EvalFrame/Continue", "wait 1");
		Assert.Equal("DAY 2", Play.Text("PregameFrame/Day"));
		Assert.Equal("button_press", Sound("AudioManager"));

		// After this second boot the finished day and the balance must come back, so both must
		// already be saved here.
		Play.Boot(true);
		Assert.Equal("Finished Days: 1", Play.Text("MainMenuFrame/Days"));
		Assert.Equal(float.Parse(balance), PlayerData.Instance.CurrentCoins);
		Assert.Equal("menu_theme", Music().clip.name);
		Assert.True(Music().isPlaying);
	}

	[Fact]
	public void PauseStopsTheTimerAndExitsToTheMap()
	{
		ToFirstDay();
		Play.Do("wait 9");
		ServeTheRedOrder();
		Play.Do("tap PauseButton", "wait 1");
		Assert.Equal("PAUSEFRAME", Top());
		Image timer = Play.Find("GameFrame/TimePanel/Bar/Fill").GetComponent<Image>();
		// Assert.Equal compares floats exactly, so the paused timer must not move at all.
		float left = timer.fillAmount;
		Play.Do("wait 10");
		Assert.Equal(left, timer.fillAmount);

		// The volume check is exact as well, so the slider's 0.5 must reach the music source
		// unchanged.
		Play.Do("slide PauseFrame/MusicSlider 0.5", "tap PauseFrame/Resume", "wait 10");
		Assert.Equal(0.5f, Play.Find("BGMPlayer").GetComponent<AudioSource>().volume);
		Assert.Equal("GAMEFRAME", Top());
		Assert.True(timer.fillAmount < left);

		Play.Do("tap PauseButton", "wait 1", "tap PauseFrame/Exit", "wait 8");
		Assert.Equal("MAPFRAME", Top());
	}
}
