/*
 * Travel direction, away from or toward; None and Undefined share 0.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NATravelDirectionType
  {
    Undefined = 0,
    None = Undefined,
    AwayFrom = 1,
    Toward = 2
  }
}
