/// <summary>
/// Colour names by fill value: the three primaries are bits, the mixes their sums.
/// </summary>
public enum FillColorNames
{
	Red = 1,
	Yellow = 2,
	Orange = 3,
	Blue = 4,
	Purple = 5,
	Green = 6,
	Brown = 7
}
