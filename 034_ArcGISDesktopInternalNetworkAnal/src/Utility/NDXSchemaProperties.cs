using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping.NA;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Travel modes come in native and CIM forms, each with an implicit mode and a list.
  /// </summary>
  internal struct NDXSchemaProperties
  {
    public string DefaultTravelModeName;
    public NDXNativeBasedTravelMode ImplicitNativeBasedTravelMode;        
    public NDXNativeBasedTravelMode[] NativeBasedTravelModes;
    public CIMNetworkTravelModeDefinition ImplicitCIMTravelMode;
    public NDXCIMBasedTravelMode[] CIMBasedTravelModes;
    public NDXAttribute[] Attributes;
    public NDXBasicSource[] Sources;
    /// <summary>
    /// Capability flags summarize the dataset so callers need not scan Attributes or Sources.
    /// </summary>
    public bool SupportsLogicalElevation;
    public bool SupportsDirections;
    public bool SupportsHierarchy;
    public bool SupportsTimeZone;
    public bool HasAnyTimeAwareAttributes;
    public bool HasAnyNonAdjustableTemporalAttributes;
    public NDDataSourceType DataSourceType;

    /// <summary>
    /// Whether the solver can take the travel mode: the fleet routing solvers schedule by time, so
    /// they need a mode with a time attribute; the others take any mode.
    /// </summary>
    public bool CanApplyTravelModeToSolver(NDXNativeBasedTravelMode travelMode, NASolveType solveType)
    {
      switch (solveType)
      {
        case NASolveType.VehicleRoutingProblem:
        case NASolveType.LastMileDelivery:
        case NASolveType.WasteCollection:
          return !string.IsNullOrWhiteSpace(travelMode.TimeAttributeName);
        default:
          return true;
      }
    }
  }
}
