/*
 * Holds per-currency earning settings for a modal: a flag, a base amount, a count and a value for
 * coins, rubies and sapphires.
 */
using UnityEngine;
using Lanretor.AssetLoader;
using UnityEngine.UI;

public class EarningModal : BasicModal {
	public bool hasCoin;
	public bool hasRuby;
	public bool hasSapphire;

	public float baseCoin;
	public float baseRuby;
	public float baseSapphire;

	public int coinCount;
	public int rubyCount;
	public int sapphireCount;

	public float coinValue;
	public float rubyValue;
	public float sapphireValue;
}
