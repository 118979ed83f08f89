// The base of every event sent through EventManager.
public class GameEvent
{
}
