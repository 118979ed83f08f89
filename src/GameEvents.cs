/*
 * Marker event types, carrying no data, that signal frame exit, scene exit and the loading phases.
 */
using UnityEngine;

public class DidExitFrameEvent : GameEvent {}

public class ExitSceneEvent : GameEvent {}

public class LoadingBeginStart : GameEvent { }
public class LoadingBeginEnd : GameEvent { }
public class LoadingFinishStart : GameEvent { }
public class LoadingFinishEnd : GameEvent { }
