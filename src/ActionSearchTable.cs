using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The key and value parameters of a tutorial action, looked up by key.
/// </summary>
[Serializable]
public class ActionSearchTable : IEnumerable<ActionKeyPair>
{
	public List<ActionKeyPair> table = new List<ActionKeyPair>();

	public int Count
	{
		get { return table.Count; }
	}

	public string GetValueForKey(string key)
	{
		foreach (ActionKeyPair pair in table)
		{
			if (pair.key == key)
			{
				return pair.value;
			}
		}
		return null;
	}

	public IEnumerator<ActionKeyPair> GetEnumerator()
	{
		return table.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return table.GetEnumerator();
	}
}
