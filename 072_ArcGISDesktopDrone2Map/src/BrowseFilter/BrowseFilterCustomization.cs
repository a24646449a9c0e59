using System;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Drone2Map.BrowseFilter
{
  /// <summary>
  /// Fits the system browse filters (the core's BrowseFilters.xml) to Drone2Map projects. The core
  /// browses for a project to save by the filter "esri_browseDialogFilters_projects_" and the
  /// application's project file extension; the system file holds it for ".aprx" projects only, so
  /// the ".d2mx" filter is made from it, with the project item types it includes taken to ".d2mx".
  /// </summary>
  internal static class BrowseFilterCustomization
  {
    private const string ProjectFilterPrefix = "esri_browseDialogFilters_projects_";
    private const string SystemExtension = "aprx";
    // Drone2MapApp.ProjectFileExtension without its dot.
    private const string ProjectExtension = "d2mx";

    /// <summary>The filters with the Drone2Map project filter added; null when the system file was not read.</summary>
    public static XElement Execute(XElement filtersXml)
    {
      if (filtersXml == null)
        return null;
      string extension = ProjectExtension;
      if (FindFilter(filtersXml, ProjectFilterPrefix + extension) != null)
        return filtersXml;
      XElement systemFilter = FindFilter(filtersXml, ProjectFilterPrefix + SystemExtension);
      if (systemFilter == null)
        return filtersXml;

      var filter = new XElement(systemFilter);
      filter.SetAttributeValue("id", ProjectFilterPrefix + extension);
      foreach (XAttribute include in filter.Descendants().Attributes("include"))
        include.Value = include.Value.Replace(SystemExtension, extension, StringComparison.OrdinalIgnoreCase);
      systemFilter.AddAfterSelf(filter);
      return filtersXml;
    }

    private static XElement FindFilter(XElement filtersXml, string id) =>
      filtersXml.Elements().FirstOrDefault(e => string.Equals((string)e.Attribute("id"), id, StringComparison.OrdinalIgnoreCase));
  }
}
