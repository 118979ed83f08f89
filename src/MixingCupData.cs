/*
 * Serializable front, back, fill and cup name for a mixing cup on top of BundleLocation.
 */
using System;
using UnityEngine;
using Lanretor.AssetLocation;

[Serializable]
public class MixingCupData : BundleLocation {
    public string front;
    public string cupName;
    public string back;
    public string cupFill;
}
