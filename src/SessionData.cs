/*
 * Records the local time of the last session, stamped at construction and by SaveNewSession. It
 * also keeps a table of float values where reading a missing key returns 0 and stores it, and
 * IncrementFloat on a missing key stores the increment itself.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SessionData
{
	public DateTime lastSession;

	private Hashtable values;

	public SessionData ()
	{
		lastSession = System.DateTime.Now;
		values = new Hashtable ();
	}

	public static SessionData Instance {
		get
		{
			return PlayerManager.Instance.SessionData;
		}
	}

	//Initialize or Save a new session
	public void SaveNewSession ()
	{
		lastSession = System.DateTime.Now;
	}

	public float FloatForKey (string key)
	{
		if (!values.ContainsKey (key)) {
			values [key] = 0f;
		}
		
		return (float)values [key];
	}
	
	public void SetFloatValue (string key, float level)
	{
		values [key] = level;
	}
	
	public void IncrementFloat (string key, float increment)
	{
		if (values.ContainsKey (key)) {
			float value = (float)values [key];
			value += increment;
			values [key] = value;
		} else {
			values [key] = increment;
		}
	}
}
