/*
 * Marks a button as Previous or Next; NotDefined is the zero default.
 */
using UnityEngine;

public enum ButtonTypes
{
	NotDefined = 0,
	Previous,
	Next,
}
