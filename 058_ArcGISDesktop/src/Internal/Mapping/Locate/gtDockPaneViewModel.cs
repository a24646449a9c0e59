using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Locate.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
  /// <summary>
  /// The geocode table dock pane (esri_mapping_geocodeTableDockPane): the table of addresses it geocodes, which the
  /// geoprocessing ribbon's Geocode Addresses hands on when it opens the pane, and its parameters by kind
  /// (the gt* controls); the controls that fill them and its publishing wait with the locate files.
  /// </summary>
  public partial class gtDockPaneViewModel : DockPane
  {
    /// <summary>The kinds of the pane's parameters.</summary>
    public enum GT_ParamType
    {
      inLocator = 4080
    }

    /// <summary>The errors a parameter control shows.</summary>
    public enum Gt_ErrorCode
    {
    }

    /// <summary>Where the table is geocoded.</summary>
    public enum GT_GeocodeType
    {
      portalGeocoding = 4081
    }

    private readonly Dictionary<GT_ParamType, gtControlBase> _parameters = new Dictionary<GT_ParamType, gtControlBase>();

    /// <summary>Where the table is geocoded.</summary>
    internal GT_GeocodeType GeocodeMode { get; set; }

    /// <summary>The pane's parameter of that kind; null while the pane has none.</summary>
    internal gtControlBase GetParameter(GT_ParamType paramType) =>
      _parameters.TryGetValue(paramType, out gtControlBase parameter) ? parameter : null;

    /// <summary>The layer or standalone table whose addresses are geocoded.</summary>
    internal MapMember InputTable { get; private set; }

    internal void InitializePane(MapMember table)
    {
      InputTable = table;
      NotifyPropertyChanged(nameof(InputTable));
    }
  }
}
