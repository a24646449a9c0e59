namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The CIM's data binding of a page, which the page factory names by an alias; no file reads a
  /// member of it. Declared beside the presentations, its only user.
  /// </summary>
  public class DataBinding
  {
  }
}
