using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
  /// <summary>
  /// The geocode table dock pane (esri_mapping_geocodeTableDockPane): the table of addresses it geocodes, which the
  /// geoprocessing ribbon's Geocode Addresses hands on when it opens the pane. The pane's parameters and its
  /// publishing (the gt* controls) wait with the locate files.
  /// </summary>
  internal partial class gtDockPaneViewModel : DockPane
  {
    /// <summary>The layer or standalone table whose addresses are geocoded.</summary>
    internal MapMember InputTable { get; private set; }

    internal void InitializePane(MapMember table)
    {
      InputTable = table;
      NotifyPropertyChanged(nameof(InputTable));
    }
  }
}
