/// <summary>
/// Running is raised when a lesson starts, Ended after its last step.
/// </summary>
public enum TutorialPhase
{
	Running,
	Ended
}
