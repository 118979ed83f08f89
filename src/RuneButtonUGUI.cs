// Named only by an event in GameEvent.cs that nothing raises.
public class RuneButtonUGUI {}
