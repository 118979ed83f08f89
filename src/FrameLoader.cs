using UnityEngine;
using System;
using System.Collections.Generic;
using Lanretor.AssetLoader;

/// <summary>
/// Loads every bundle in assetsToLoad and calls the callback once, after the last bundle reports
/// back.
/// </summary>
public class FrameLoader : MonoBehaviour
{

	protected int count;

	[SerializeField]
	protected List<string> assetsToLoad;

	protected Action<FrameLoader> didLoadCallback;

	public virtual void FrameLoad(Action<FrameLoader> didLoad)
	{
		didLoadCallback = didLoad;
		// The counter must be set before any load starts, because a load that completes
		// synchronously decrements it right away.
		count = assetsToLoad.Count;
		// With an empty list no load will report back, so the callback is invoked at once.
		if (count == 0)
		{
			didLoadCallback.Invoke(this);
		}
		
		foreach (string assetBundle in assetsToLoad)
		{
			AssetLoader.Instance.LoadAssetBundle(assetBundle, DidLoadBundle);
		}
	}

	protected virtual void DidLoadBundle(string bundlename)
	{
		count--;
		
		if (count == 0)
		{
			didLoadCallback.Invoke(this);
		}
	}

}
