// One parameter of a tutorial action.
using System;

[Serializable]
public class ActionKeyPair
{
	public string key;
	public string value;
}
