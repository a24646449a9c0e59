/*
 * Gives an enum value's index within Enum.GetValues for its type.
 */
using System;

internal static class EnumExtensions
{

    internal static int ordinal(this Enum e) => Array.IndexOf((Array)Enum.GetValues(e.GetType()), e);
}
