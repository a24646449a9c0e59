/*
 * Holds directions-related data for an analysis in two value-type structs of settable properties:
 * support and enabled flags, nullable sources for directions points, lines and routes, a context
 * value, and a nested struct of nullable sources for stops and the other located inputs.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  using ArcGIS.Core.Data;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
  using ArcGIS.Desktop.Mapping.NA;

  internal struct NADirectionsStopsFeatureClasses
  {
    public FeatureClass? StopsSource { get; set; }
    public FeatureClass? IncidentsSource { get; set; }
    public FeatureClass? FacilitiesSource { get; set; }
    public FeatureClass? OrdersSource { get; set; }
    public FeatureClass? BreaksSource { get; set; }
    public FeatureClass? DepotVisitsSource { get; set; }
    public FeatureClass? DepotsSource { get; set; }
    public FeatureClass? RenewalsSource { get; set; }
    public Table? RouteRenewalsSource { get; set; }
  }

  internal struct NADirectionsData
  {
    public bool IsSupported { get; set; }
    public bool IsEnabled { get; set; }
    public FeatureClass? DirectionsPointsSource { get; set; }
    public FeatureClass? DirectionsLinesSource { get; set; }
    public FeatureClass? RoutesSource { get; set; }
    public NADirectionsDataContext Context { get; set; }
    /// <summary>
    /// Because this is a struct returned through a property, assigning a member directly on the
    /// returned value does not compile; copy it to a local, change the copy and assign it back.
    /// </summary>
    public NADirectionsStopsFeatureClasses StopsFeatureClasses { get; set; }
  }
}
