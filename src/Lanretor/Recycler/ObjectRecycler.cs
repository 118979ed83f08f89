/*
 * Holds pools in a static table keyed by prefab name. Spawn takes an object from its pool,
 * activates it and raises its spawn event; Despawn raises the recycle event and returns the object
 * to the pool that created it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lanretor.Recycler
{
	/// <summary>
	/// Spawns objects from named pools and takes them back.
	/// </summary>
	public static class ObjectRecycler
	{
		private static Dictionary<string, RecyclablePool> pools = new Dictionary<string, RecyclablePool>();

		[RuntimeInitializeOnLoadMethod]
		static void StartFresh()
		{
			pools.Clear();
		}

		public static void AddPool(RecyclablePool pool)
		{
			pools[pool.prefabName] = pool;
			pool.Preload();
		}

		public static GameObject Spawn(string prefabName)
		{
			// An unregistered name throws, because the indexer finds no key.
			GameObject obj = pools[prefabName].Take();
			obj.SetActive(true);
			obj.GetComponent<Recyclable>().Spawned();
			return obj;
		}

		public static void Despawn(GameObject obj)
		{
			Recyclable recyclable = obj.GetComponent<Recyclable>();
			if (recyclable == null || recyclable.pool == null)
			{
				Object.Destroy(obj);
				return;
			}
			recyclable.Recycled();
			recyclable.pool.Put(obj);
		}
	}
}
