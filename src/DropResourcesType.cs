/*
 * Values 0 to 5 omit Feed and Fish, so the numbering differs from BoxType.
 */
using UnityEngine;

public enum DropResourcesType
{
	Base = 0,
	Package,
	Cheese,
	Money,
    Egg,
    Cake
}
