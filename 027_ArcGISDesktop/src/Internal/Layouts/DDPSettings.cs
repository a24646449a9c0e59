/*
 * Holds export options for pages, files, image compression, layers and attributes, geographic info
 * and content compression as plain settable properties with no logic.
 */
using System;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// Lets runtime serializers copy the property backing fields, which works only if each property's
  /// type is also serializable.
  /// </summary>
  [Serializable]
  public class DDPSettings
  {
    public ExportPageOptions PageOptions { get; set; }
    public bool ShowSelectionSymbologyIndexFeatures { get; set; }
    public string PageRange { get; set; }
    public ExportFileOptions FileOptions { get; set; }
    public ImageCompression ImageCompression { get; set; }
    public LayersAndAttributes LayersAndAttributes { get; set; }
    public bool IncludeGeoInfo { get; set; }
    public bool CompressDocContent { get; set; }
  }
}
