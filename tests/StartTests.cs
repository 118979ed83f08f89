using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTheMainMenu()
	{
		Play.Boot();
		Assert.Equal("Finished Days: 0", Play.Text("MainMenuFrame/Days"));
		Assert.Equal("Current Venue: Starluck", Play.Text("MainMenuFrame/Venue"));
	}
}
