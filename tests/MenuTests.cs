// Jobs J2 (main menu), J3 (save and load) and J15 (options), played from the start.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Several tests call Play.Boot(true) partway through, which keeps the save folder so the next
/// start reads back what the earlier steps saved.
/// </summary>
public class MenuTests
{
	[Fact]
	public void PlayOnANewSaveShowsTheComicsThenTheMap()
	{
		Play.Boot();
		// On a new save, Play first shows the comics frame with a Next button, and Next leads to
		// the map.
		Play.Do("tap MainMenuFrame/Play", "wait 5");
		Assert.Equal("COMICS", DayTests.Top());
		Assert.Equal("Next", Play.Text("Comics/Next"));

		Play.Do("tap Comics/Next", "wait 8");
		Assert.Equal("MAPFRAME", DayTests.Top());
	}

	[Fact]
	public void TheTestControlsChangeDayAndVenueAndPlayThenGoesToTheMap()
	{
		Play.Boot();
		// DayPlus 2 then DayMinus leaves 0 + 2 − 1 = 1 finished day.
		Play.Do("tap MainMenuFrame/DayPlus 2", "tap MainMenuFrame/DayMinus");
		Assert.Equal("Finished Days: 1", Play.Text("MainMenuFrame/Days"));
		// VenuePlus switches to Ironboar. VenueMinus switches back to Starluck, and the days label
		// then reads 30 rather than the 1 set above.
		Play.Do("tap MainMenuFrame/VenuePlus");
		Assert.Equal("Current Venue: Ironboar", Play.Text("MainMenuFrame/Venue"));
		Play.Do("tap MainMenuFrame/VenueMinus");
		Assert.Equal("Current Venue: Starluck", Play.Text("MainMenuFrame/Venue"));
		Assert.Equal("Finished Days: 30", Play.Text("MainMenuFrame/Days"));

		Play.Do("tap MainMenuFrame/Play", "wait 8");
		Assert.Equal("MAPFRAME", DayTests.Top());
	}

	[Fact]
	public void AboutClosesOnADoubleTapAndTheBackKeyAsksToQuit()
	{
		Play.Boot();
		// One tap on the panel leaves About open; "AboutFrame/Panel 2" taps twice and closes it.
		Play.Do("tap MainMenuFrame/About", "wait 1", "tap AboutFrame/Panel", "wait 1");
		Assert.Equal("ABOUTFRAME", DayTests.Top());
		Play.Do("tap AboutFrame/Panel 2", "wait 1");
		Assert.Equal("MAINMENUFRAME", DayTests.Top());

		// The escape key on the main menu opens the exit frame, and Resume returns to the main
		// menu.
		Play.Do("key escape", "wait 1");
		Assert.Equal("EXITFRAME", DayTests.Top());
		Assert.Equal("Quit the game?", Play.Text("ExitFrame/Question"));
		Play.Do("tap ExitFrame/Resume", "wait 1");
		Assert.Equal("MAINMENUFRAME", DayTests.Top());
	}

	[Fact]
	public void ProgressIsReadBackByTheNextStartAndClearSaveOrAnUnreadableSaveStartsOver()
	{
		Play.Boot();
		// Save followed by quit must leave sessionData.dat in the persistent data folder.
		Play.Do("tap MainMenuFrame/DayPlus", "tap MainMenuFrame/Save", "quit");
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "sessionData.dat")));

		Play.Boot(true);
		Assert.Equal("Finished Days: 1", Play.Text("MainMenuFrame/Days"));
		// ClearSave zeroes the days at once, and the next Boot(true) still reads 0, so the cleared
		// state was saved.
		Play.Do("tap MainMenuFrame/ClearSave");
		Assert.Equal("Finished Days: 0", Play.Text("MainMenuFrame/Days"));

		Play.Boot(true);
		Assert.Equal("Finished Days: 0", Play.Text("MainMenuFrame/Days"));

		// Any engine log message fails the test through Play's handler. The unreadable
		// playerInfo.dat must therefore be passed over without logging, and the start falls back
		// to 0 days.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "playerInfo.dat"), "not a save");
		Play.Boot(true);
		Assert.Equal("Finished Days: 0", Play.Text("MainMenuFrame/Days"));
	}

	[Fact]
	public void OptionsShowTheAccountAndKeepTheVolumes()
	{
		Play.Boot();
		Play.Do("tap MainMenuFrame/Options", "wait 2");
		// The account label must show exactly 16 uppercase hexadecimal digits after its prefix.
		Assert.Matches("^Playfab ID: [0-9A-F]{16}$", Play.Text("OptionsFrame/PlayfabId"));
		Assert.Equal("Game Version: 1.2", Play.Text("OptionsFrame/Version"));

		// Music is set to 0.25 and sound to 0.5. After a restart both Slider values must read back
		// the same.
		Play.Do("slide OptionsFrame/MusicSlider 0.25", "slide OptionsFrame/SoundSlider 0.5", "tap OptionsFrame/Done", "wait 2");
		Assert.Equal("MAINMENUFRAME", DayTests.Top());

		Play.Boot(true);
		Play.Do("tap MainMenuFrame/Options", "wait 2");
		Assert.Equal(0.25f, Play.Find("OptionsFrame/MusicSlider").GetComponent<Slider>().value);
		Assert.Equal(0.5f, Play.Find("OptionsFrame/SoundSlider").GetComponent<Slider>().value);
	}

	[Fact]
	public void ResetDataWaitsForTheCountdownThenErasesTheSave()
	{
		Play.Boot();
		Play.Do("tap MainMenuFrame/DayPlus", "tap MainMenuFrame/Save", "tap MainMenuFrame/Options", "wait 2", "tap OptionsFrame/Reset");
		// Reset shows a countdown starting at 5 on a disabled Yes button. After 5 seconds the same
		// tap succeeds.
		Assert.Equal("Yes (5)", Play.Text("OptionsFrame/ResetWarning/Yes"));
		Assert.False(Play.Find("OptionsFrame/ResetWarning/Yes").GetComponent<Button>().interactable);

		Play.Do("wait 5", "tap OptionsFrame/ResetWarning/Yes", "wait 1");
		Assert.Equal("Data reset", Play.Text("OptionsFrame/ResetComplete/Message"));
		Play.Do("tap OptionsFrame/ResetComplete/Ok", "wait 8");
		Assert.Equal("Finished Days: 0", Play.Text("MainMenuFrame/Days"));

		Play.Boot(true);
		// A day had been saved before the reset, yet after a restart VENUE0_DAYS reads 0.
		Assert.Equal(0, PlayerData.Instance.LevelForKey("VENUE0_DAYS"));
	}
}
