/// <summary>
/// The base of every event sent through EventManager.
/// </summary>
public class GameEvent
{
}
