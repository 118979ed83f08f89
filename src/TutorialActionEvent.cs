/// <summary>
/// A command from the tutorial to the game, with its parameters.
/// </summary>
public class TutorialActionEvent : GameEvent
{
	public string eventKey;
	public ActionSearchTable table;

	public TutorialActionEvent(string eventKey, ActionSearchTable table)
	{
		this.eventKey = eventKey;
		this.table = table;
	}
}
