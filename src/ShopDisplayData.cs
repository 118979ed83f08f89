/*
 * Serializable holder of a shownItems Hashtable; Instance returns the copy kept by PlayerManager.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class ShopDisplayData {

	public Hashtable shownItems;

	public ShopDisplayData()
	{
		shownItems = new Hashtable();
	}

	public static ShopDisplayData Instance
	{
		get
		{
			return PlayerManager.Instance.ShopDisplayData;
		}
	}
}
