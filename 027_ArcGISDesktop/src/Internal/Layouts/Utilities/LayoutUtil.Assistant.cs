using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  internal static partial class LayoutUtil
  {
    // The words the assistant's page functions take for an argument, in the order their callers
    // switch on: units (points, millimeters, centimeters, inches) and orientation (portrait, landscape).
    private static readonly Dictionary<string, string[]> _argChoices = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
    {
      ["units"] = new[] { "points", "pt", "millimeters", "mm", "centimeters", "cm", "inches", "in", "inch" },
      ["orientation"] = new[] { "portrait", "vertical", "landscape", "horizontal" },
    };

    /// <summary>
    /// The index of the value among the words that the argument of the assistant function (on the type) takes,
    /// compared without case; -1 for no value or a word it does not take.
    /// </summary>
    internal static int FindArgMatchIdx(Type type, string argName, string value, string methodName)
    {
      if (string.IsNullOrWhiteSpace(value) || argName == null || !_argChoices.TryGetValue(argName, out var choices))
        return -1;
      return Array.FindIndex(choices, c => string.Equals(c, value.Trim(), StringComparison.OrdinalIgnoreCase));
    }
  }
}
