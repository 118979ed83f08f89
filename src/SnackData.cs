/*
 * Serializable record for one snack: key, price, patience, cooked flag and thumbnail.
 */
using System;
using UnityEngine;

[Serializable]
public class SnackData
{
	public string key;
	public float price;
	public float patience;
	public bool isCooked;
	public Sprite thumbnail;
	
	public SnackData()
	{
		
	}
}
