// Screen shapes a device is sorted into.
namespace Inutil.Mobile
{
	public enum AspectRatio
	{
		_4x3,
		_3x2,
		_16x10,
		_16x9
	}
}
