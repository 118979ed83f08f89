/// <summary>
/// Tells the tutorial that a condition, named by its key, has happened.
/// </summary>
public class TutorialConditionEvent : GameEvent
{
	public string conditionKey;

	public TutorialConditionEvent(string conditionKey)
	{
		this.conditionKey = conditionKey;
	}
}
