/// <summary>
/// Sorting orders of the grill's parts, below the snacks (65) except the smoke.
/// </summary>
public enum Layer
{
	Grill = 50,
	Coal = 52,
	BurningCoal = 53,
	Grate = 55,
	Smoke = 66
}
