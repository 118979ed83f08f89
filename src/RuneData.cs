/*
 * Holds one rune's key, index, sprite, price and patience value, all set once by the constructor;
 * only effectPrefab stays writable afterwards.
 */
using UnityEngine;

public class RuneData {

	private string _key;
	public GameObject effectPrefab;

	public string Key
	{
		get
		{
			return _key;
		}
	}

	private int _index;
	
	public int Index
	{
		get
		{
			return _index;
		}
	}

	private Sprite _sprite;

	public Sprite Sprite
	{
		get
		{
			return _sprite;
		}
	}

	private float _price;

	public float Price
	{
		get
		{
			return _price;
		}
	}
	private float _patience;

	public float Patience
	{
		get
		{
			return _patience;
		}
	}

	public RuneData(string key, int index, Sprite sprite, float price, float patience)
	{
		_index = index;
		_key = key;
		_sprite = sprite;
		_price = price;
		_patience = patience;
	}

}
