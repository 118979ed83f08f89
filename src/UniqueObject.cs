/*
 * The first object to awake with a given localKey is kept; later ones with that key destroy their
 * GameObject.
 */
using UnityEngine;
using System.Collections;

public class UniqueObject : MonoBehaviour {

	static Hashtable table = new Hashtable();
	
	public string localKey;
	
	void Awake()
	{
		if (table.ContainsKey(localKey)) {
			Destroy(this.gameObject);
		} else {
			table.Add(localKey, this.gameObject);
		}
	}
}
