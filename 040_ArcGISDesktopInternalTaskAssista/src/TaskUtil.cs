using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal static class TaskUtil
  {
    internal static Guid NewGuid => Guid.NewGuid();

    /// <summary>
    /// Null when the text is no GUID.
    /// </summary>
    internal static Guid? ParseGuid(string text)
    {
      Guid guid;
      if (Guid.TryParse(text, out guid))
        return guid;
      return null;
    }

    /// <summary>
    /// An empty sequence in place of null.
    /// </summary>
    internal static IEnumerable<T> Safe<T>(IEnumerable<T> items)
    {
      return items ?? Enumerable.Empty<T>();
    }
  }
}
