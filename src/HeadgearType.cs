using System;

/// <summary>
/// Hair a headgear hides.
/// </summary>
[Flags]
public enum HeadgearType
{
	None = 0,
	RemoveFrontHair = 1,
	RemoveBackHair = 2
}
