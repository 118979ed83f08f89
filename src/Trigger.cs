/// <summary>
/// Named only by an event in GameEvent.cs that nothing raises.
/// </summary>
public class Trigger {}
