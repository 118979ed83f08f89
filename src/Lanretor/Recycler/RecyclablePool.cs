/*
 * Preload, called by AddPool, creates the root before anything is Put, since Put parents objects
 * under it. Take reuses the most recently put object, or else instantiates a new one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lanretor.Recycler
{
	/// <summary>
	/// A named pool of inactive copies of one prefab, kept under a root object in the scene.
	/// </summary>
	public class RecyclablePool
	{
		public string prefabName;
		public GameObject prefabObject;
		public int preloadCount;

		private Transform root;
		private List<GameObject> available = new List<GameObject>();

		internal void Preload()
		{
			root = new GameObject("Pool " + prefabName).transform;
			for (int i = 0; i < preloadCount; i++)
			{
				Put(Create());
			}
		}

		internal GameObject Take()
		{
			// Entries destroyed while pooled compare equal to null and are dropped until a live
			// one turns up.
			while (available.Count > 0)
			{
				GameObject obj = available[available.Count - 1];
				available.RemoveAt(available.Count - 1);
				if (obj != null)
				{
					return obj;
				}
			}
			return Create();
		}

		internal void Put(GameObject obj)
		{
			obj.SetActive(false);
			obj.transform.SetParent(root);
			available.Add(obj);
		}

		private GameObject Create()
		{
			GameObject obj = Object.Instantiate(prefabObject);
			Recyclable recyclable = obj.GetComponent<Recyclable>();
			if (recyclable == null)
			{
				recyclable = obj.AddComponent<Recyclable>();
			}
			// This link lets Despawn return the object here instead of destroying it.
			recyclable.pool = this;
			return obj;
		}
	}
}
