namespace ArcGIS.Core.Diagnostics
{
  /// <summary>The kind of a diagnostic message that a component writes to its log.</summary>
  public enum Category
  {
    Information = 0,
    Warning = 1,
    Error = 2,
    Exception = 3
  }
}
