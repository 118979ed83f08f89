/// <summary>
/// Phases of a game session; Invalid is the enum's zero value.
/// </summary>
public enum GamePhase
{
	Invalid,
	Intro,
	Game,
	Pause,
	Outro,
	Postgame
}
