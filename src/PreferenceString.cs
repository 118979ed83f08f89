/*
 * Holds preferences as slash-separated integers, so "3/1/2" parses to {3, 1, 2}; int.Parse throws
 * on any non-numeric part.
 */
using Lanretor;

using UnityEngine;

[System.Serializable]
public class PreferenceString
{
	public string prefString;
	private int[] prefList;

	public PreferenceString (string pref)
	{
		this.prefString = pref;
	}

	public void Parse()
	{
		string[] prefArray = prefString.Split ('/');
		this.prefList = new int[prefArray.Length];

		for (int i = 0; i < prefArray.Length; ++i) {
			prefList [i] = int.Parse (prefArray [i]);
		}
	}

	public int[] GetPreferenceList ()
	{
		// Parses again on every call, so later changes to prefString are picked up.
		Parse ();
		return prefList;
	}
}
