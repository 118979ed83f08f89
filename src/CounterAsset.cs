/*
 * Serializable data naming the counter top and its four corner pieces on top of BundleLocation.
 */
using System;
using UnityEngine;
using Lanretor.AssetLocation;

[Serializable]
public class CounterAsset : BundleLocation {
	public string counterTop;
	public string leftTop;
	public string leftBot;
	public string rightTop;
	public string rightBot;
}
