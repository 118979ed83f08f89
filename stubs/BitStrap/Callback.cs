// Stand-in for BitStrap: Callback.Trigger invokes an action when it is not null.
using System;

namespace BitStrap
{
	public static class Callback
	{
		public static void Trigger(Action callback)
		{
			if (callback != null)
			{
				callback();
			}
		}
	}
}
