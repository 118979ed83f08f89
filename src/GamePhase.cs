// The phases of a day.
public enum GamePhase
{
	Invalid,
	Intro,
	Game,
	Pause,
	Outro,
	Postgame
}
