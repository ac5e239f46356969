/*
 * Bit flags for the permitted input kinds; All combines Click, Press and Drop into 7.
 */
using System;

[Flags]
public enum AllowedInput : uint
{
	None = 0,
    Click = 1,
    Press = 2,
	Drop = 4,
	All = Click | Press | Drop
}
