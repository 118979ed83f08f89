// Hair a headgear hides.
using System;

[Flags]
public enum HeadgearType
{
	None = 0,
	RemoveFrontHair = 1,
	RemoveBackHair = 2
}
