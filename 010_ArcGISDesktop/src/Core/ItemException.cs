using System;

namespace ArcGIS.Desktop.Core
{
  /// <summary>An operation on a project item (rename, add, convert, ...) failed; the kinds of failure derive from it.</summary>
  public class ItemException : Exception
  {
  }
}
