// Stand-in for EnhancedScroller's SmallList: a growable list with Add, Count and an indexer.
using System.Collections.Generic;

namespace EnhancedUI
{
	public class SmallList<T>
	{
		List<T> data = new List<T>();

		public int Count
		{
			get { return data.Count; }
		}

		public T this[int i]
		{
			get { return data[i]; }
			set { data[i] = value; }
		}

		public void Add(T item)
		{
			data.Add(item);
		}
	}
}
