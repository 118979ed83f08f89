using System;
using UnityEngine;

namespace Lanretor.Recycler
{
	/// <summary>
	/// Marks a pooled object and tells its listeners when it is spawned and recycled.
	/// </summary>
	public class Recyclable : MonoBehaviour
	{
		public event Action OnSpawnDelegate;
		public event Action OnRecycleDelegate;

		internal RecyclablePool pool;

		internal void Spawned()
		{
			if (OnSpawnDelegate != null)
			{
				OnSpawnDelegate();
			}
		}

		internal void Recycled()
		{
			if (OnRecycleDelegate != null)
			{
				OnRecycleDelegate();
			}
		}
	}
}
