// The phases of the tutorial.
public enum TutorialPhase
{
	Running,
	Ended
}
