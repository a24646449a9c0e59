namespace ArcGIS.Desktop.Sharing.ViewModels
{
  /// <summary>The locator's configuration as the locator gallery reads it from an item's property XML.</summary>
  internal static class LocatorConfiguration
  {
    /// <summary>
    /// The property XML with its schema namespace of the version that wrote it. XmlUtil.DeserializeXMLEx, which the
    /// gallery reads it with, moves an older schema's namespace to the current one itself, so the XML is handed on as it is.
    /// </summary>
    internal static string changeNSVersion(string xml)
    {
      return xml;
    }
  }
}
