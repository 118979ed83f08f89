/*
 * Reduces the device aspect ratio from Inutil.Mobile so that 16:10 screens are treated as 16:9;
 * every other ratio is returned unchanged.
 */
using UnityEngine;

public class PPDevice
{
	public static Inutil.Mobile.AspectRatio RatioForSize (float width, float height)
	{
		Inutil.Mobile.AspectRatio deviceRatio = Inutil.Mobile.Device.RatioForSize (width, height);

		switch (deviceRatio) {
		case Inutil.Mobile.AspectRatio._16x10:
		case Inutil.Mobile.AspectRatio._16x9:
			return Inutil.Mobile.AspectRatio._16x9;

		default:
			return deviceRatio;
		}
	}
}
