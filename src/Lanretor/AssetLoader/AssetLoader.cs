/*
 * Keeps loaded bundles by name and answers each LoadAssetBundle call through a coroutine that
 * yields at least once before calling back. Bundles are read asynchronously from the persistent
 * data path, and a second request for a bundle that is still loading waits on the same request.
 * ObjectForKey searches every loaded bundle, Purge unloads them all, and AllAssetsValid reports
 * whether any entry is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Lanretor.AssetLoader
{
	/// <summary>
	/// Loads asset bundles by name, answering each request once on a later frame, and finds assets in
	/// them by name.
	/// </summary>
	public class AssetLoader : Inutil.Singleton<AssetLoader>
	{
		private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
		/// <summary>
		/// Loads in flight, keyed by bundle name; an entry is removed once its load completes.
		/// </summary>
		private Dictionary<string, AssetBundleCreateRequest> requests = new Dictionary<string, AssetBundleCreateRequest>();

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		public void LoadAssetBundle(string bundleName, Action<string> onLoaded)
		{
			StartCoroutine(Load(bundleName, onLoaded));
		}

		private IEnumerator Load(string bundleName, Action<string> onLoaded)
		{
			if (bundles.ContainsKey(bundleName))
			{
				// Already loaded: wait one frame so the callback still comes on a later frame.
				yield return null;
			}
			else
			{
				AssetBundleCreateRequest request;
				if (!requests.TryGetValue(bundleName, out request))
				{
					request = AssetBundle.LoadFromFileAsync(Path.Combine(Application.persistentDataPath, bundleName));
					requests[bundleName] = request;
				}
				yield return request;
				requests.Remove(bundleName);
				// The result is stored even when it is null, and AllAssetsValid then returns
				// false.
				bundles[bundleName] = request.assetBundle;
			}
			if (onLoaded != null)
			{
				onLoaded(bundleName);
			}
		}

		public T ObjectForKey<T>(string assetName) where T : UnityEngine.Object
		{
			return ObjectForKey<T>(assetName, typeof(T));
		}

		public T ObjectForKey<T>(string assetName, Type type) where T : UnityEngine.Object
		{
			foreach (AssetBundle bundle in bundles.Values)
			{
				if (bundle != null)
				{
					T asset = bundle.LoadAsset(assetName, type) as T;
					if (asset != null)
					{
						return asset;
					}
				}
			}
			return null;
		}

		public IEnumerator Purge()
		{
			foreach (AssetBundle bundle in bundles.Values)
			{
				if (bundle != null)
				{
					bundle.Unload(false);
				}
			}
			bundles.Clear();
			yield return null;
		}

		public bool AllAssetsValid()
		{
			foreach (AssetBundle bundle in bundles.Values)
			{
				if (bundle == null)
				{
					return false;
				}
			}
			return true;
		}
	}
}
