/*
 * Lists keys for network dataset schema properties, covering sources, attributes, directions,
 * traffic feeds, indexes, travel modes, network assignments, time zones and hierarchy limits.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// Public, unlike the internal load key enum in this namespace.
  /// </summary>
  public enum AuxiliaryNetworkDatasetSchemaSavePropKeyEnum
  {
    /// <summary>
    /// Members get implicit values from 0 in order, so inserting or reordering keys changes the
    /// numbers of later ones.
    /// </summary>
    NetworkSources,
    NetworkAttributes,
    SupportsDirections,
    GeneralDirections,
    DirectionsNameClassFieldNames,
    LocalizedStreetNames,
    ReferenceLandmarkSourceNames,
    RoadSplitsTableName,
    AbbreviationsTableName,
    SourceDirectionsNames,
    SourceDirections,
    TrafficData,
    TMCLiveTrafficFeedLocation,
    OpenLRLiveTraffic,
    Indexes,
    TravelModes,
    DefaultTravelModeName,
    NetworkAssignments,
    TimeZoneTableName,
    TimeZoneAttributeName,
    HierarchyMaxValues
  };
}
