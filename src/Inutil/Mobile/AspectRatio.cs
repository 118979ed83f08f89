namespace Inutil.Mobile
{
	/// <summary>
	/// Screen shapes a device is sorted into.
	/// </summary>
	public enum AspectRatio
	{
		_4x3,
		_3x2,
		_16x10,
		_16x9
	}
}
