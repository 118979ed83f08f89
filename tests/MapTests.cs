// Jobs J4 (map and venues), J16 (accounts and prompts) and J17 (interstitial ads), played from the start.
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Tests drive the UI with text commands through Play.Do, read label text with Play.Text and the
/// top frame's identifier with DayTests.Top. Program.Show returns a text listing of the scene,
/// which is searched line by line.
/// </summary>
public class MapTests
{
	// What the game prints to the console (the stand-ins' ads, logins, opened links) while it plays.
	static string Printed(Action play)
	{
		// Console.Out is swapped for a StringWriter while `play` runs, and everything written
		// meanwhile is returned. The finally block restores the previous writer even when an
		// assertion inside `play` throws, so later tests print to the console normally.
		TextWriter was = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try {
			play();
		} finally {
			Console.SetOut(was);
		}
		return printed.ToString();
	}

	[Fact]
	public void TheMapShowsTheVenuesByDaysPlayedAndOpensOne()
	{
		Play.Boot();
		// On a new save, Play opens the comics and Next reaches the map.
		Play.Do("tap Play", "wait 5", "tap Next", "wait 8");
		Assert.Equal("MAPFRAME", DayTests.Top());
		Assert.Equal("0", Play.Text("CoinFrame/Coins"));
		Assert.Equal("Starluck", Play.Text("MapVenueLabel/Name"));
		Assert.Equal("0%", Play.Text("MapVenueLabel/ProgressBar/Progress"));
		// With no days played, only the first venue is listed; Ironboar must not appear anywhere
		// in the scene listing.
		Assert.DoesNotContain("Ironboar", Program.Show());
		Assert.NotNull(Play.Find("MapVenue/MapSprite"));

		Play.Do("tap MapVenueLabel/Name", "wait 2");
		Assert.Equal("VENUEFRAME", DayTests.Top());
		Assert.Equal("Starluck", Play.Text("VenueFrame/Panel/Main/Name"));
		Assert.Equal("Play 10 days at Starluck", Play.Text("VenueFrame/Panel/Main/Info/Goal"));
	}

	[Fact]
	public void AVenueIsBoughtWithCoinsAfterThirtyDays()
	{
		Play.Boot();
		// DayPlus 30 sets thirty finished days before Play, then the coin icon and Free open the
		// list of free offers.
		Play.Do("tap MainMenuFrame/DayPlus 30", "tap Play", "wait 8", "tap CoinIcon", "wait 1", "tap Free", "wait 1");
		// The last listing line ending with the button's quoted label is taken. The text before
		// that line's first '.' is passed to the tap command.
		string twitter = Program.Show().Split('\n').Last(l => l.EndsWith("\"Follow us on Twitter\""));
		// Pause and resume come before Confirm. The offer then pays the 1,000 coins asserted
		// below.
		Play.Do("tap " + twitter.Substring(0, twitter.IndexOf('.')), "pause", "resume", "tap Confirm", "wait 4",
			"tap OffersFrame/Back", "wait 1", "tap InAppFrame/Back", "wait 1");
		Assert.Equal("1,000", Play.Text("CoinFrame/Coins"));

		Play.Do("tap MapVenueLabel/Name", "wait 2");
		Assert.Equal("Ironboar", Play.Text("VenueFrame/Panel/Main/Name"));
		Assert.Equal("100", Play.Text("VenueFrame/Panel/Main/Unlock/Price"));

		Play.Do("tap VenueFrame/Panel/Main/Unlock/Buy", "wait 3");
		Assert.Equal("MAPFRAME", DayTests.Top());
		// The buy takes the listed price from the balance: 1,000 − 100 = 900, and the map is shown
		// again.
		Assert.Equal("900", Play.Text("CoinFrame/Coins"));

		// Boot(true) keeps the save folder, so two unlocked venues and 900 coins must have been
		// written to disk.
		Play.Boot(true);
		Assert.Equal(2, PlayerData.Instance.LevelForKey("VENUES_UNLOCKED"));
		Assert.Equal(900f, PlayerData.Instance.CurrentCoins);
	}

	[Fact]
	public void WatchingAnAdBoostsAVenueForThreeDays()
	{
		Play.Boot();
		Play.Do("tap Play", "wait 5", "tap Next", "wait 8", "tap MapVenueLabel/Boost", "wait 2");
		Assert.Equal("Starluck", Play.Text("WatchAdFrame/MainModal/VenueName"));

		// Watching the ad shows the boost message, and after Ok the label's quantity and
		// VENUE0_BOOSTS_LEFT both read 3.
		Play.Do("tap WatchAdFrame/MainModal/WatchAd", "wait 3");
		Assert.Equal("You have successfully boosted Starluck for 3 days", Play.Text("WatchAdFrame/NotifModal/Message"));

		Play.Do("tap WatchAdFrame/NotifModal/Ok", "wait 2");
		Assert.Equal("MAPFRAME", DayTests.Top());
		Assert.Equal("3", Play.Text("MapVenueLabel/BoostedName/Quantity"));
		Assert.Equal(3, PlayerData.Instance.LevelForKey("VENUE0_BOOSTS_LEFT"));
	}

	[Fact]
	public void TheStartLogsInAndFacebookLogsIntoPlayFab()
	{
		// Booting alone must print the platform's authentication call.
		Assert.Contains("Social.localUser.Authenticate", Printed(() => Play.Boot()));
		Play.Do("tap Play", "wait 5", "tap Next", "wait 8", "tap MapFrame/Facebook", "wait 2");
		Assert.Equal("Log into Facebook", Play.Text("FacebookFrame/Login"));
		// Only this tap's output is captured, to check the printed login confirmation. The
		// button's label toggles to sign out, and a second tap toggles it back.
		string login = Printed(() => Play.Do("tap FacebookFrame/Login"));
		Assert.Equal("Sign out of Facebook", Play.Text("FacebookFrame/Login"));
		Assert.Contains("PLAYFAB --- Your facebook login is valid", login);
		Play.Do("tap FacebookFrame/Login");
		Assert.Equal("Log into Facebook", Play.Text("FacebookFrame/Login"));
	}

	[Fact]
	public void TheReviewPromptComesAfterTwentyFiveDays()
	{
		Play.Boot();
		// With 25 finished days, the review frame is on top after Play instead of the map.
		Play.Do("tap MainMenuFrame/DayPlus 25", "tap Play", "wait 8");
		Assert.Equal("REVIEWFRAME", DayTests.Top());
		Assert.Equal("Enjoying the game?", Play.Text("ReviewFrame/MainModal/Question"));

		string opened = Printed(() => Play.Do("tap ReviewFrame/MainModal/Yes", "tap ReviewFrame/RateModal/Rate", "wait 2"));
		Assert.Contains("market://details", opened);
		Assert.Equal("MAPFRAME", DayTests.Top());
		Assert.Equal(1, PlayerData.Instance.LevelForKey("GAME_ALREADY_RATED"));
	}

	[Fact]
	public void AnInterstitialShowsEverySecondDayPlayed()
	{
		DayTests.ToFirstDay();
		// Exiting the first played day through the pause frame leaves SHOW_LEVEL_AD at 1.
		Play.Do("wait 9", "tap PauseButton", "wait 1", "tap PauseFrame/Exit", "wait 8");
		Assert.Equal(1, PlayerData.Instance.LevelForKey("SHOW_LEVEL_AD"));

		// A second day played and exited must print the interstitial call and raise SHOW_LEVEL_AD
		// to 2.
		string shown = Printed(() => Play.Do("tap MapVenueLabel/Name", "wait 2", "tap VenueFrame/Panel/Play", "wait 12",
			"tap PauseButton", "wait 1", "tap PauseFrame/Exit", "wait 8"));
		Assert.Contains("Chartboost.showInterstitial", shown);
		Assert.Equal("MAPFRAME", DayTests.Top());
		Assert.Equal(2, PlayerData.Instance.LevelForKey("SHOW_LEVEL_AD"));
	}
}
