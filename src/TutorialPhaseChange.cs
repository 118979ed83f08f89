/// <summary>
/// Tells the game that the tutorial has moved to another phase.
/// </summary>
public class TutorialPhaseChange : GameEvent
{
	public TutorialPhase state;

	public TutorialPhaseChange(TutorialPhase state)
	{
		this.state = state;
	}
}
