using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static partial class Utilities
  {
    /// <summary>
    /// ConvertValue as the filtered find paths pane calls it, naming whether a text value comes back
    /// as a copy of its own (a value the caller keeps apart from the editor's) or as converted.
    /// </summary>
    public static object ConvertValue(esriFieldType dataType, object value, bool cloneIfStringType, bool returnNullOnError = false)
    {
      var converted = ConvertValue(dataType, value, returnNullOnError);
      return cloneIfStringType && converted is string text ? new string(text.AsSpan()) : converted;
    }
  }
}
