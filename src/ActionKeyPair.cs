using System;

/// <summary>
/// One parameter of a tutorial action.
/// </summary>
[Serializable]
public class ActionKeyPair
{
	public string key;
	public string value;
}
