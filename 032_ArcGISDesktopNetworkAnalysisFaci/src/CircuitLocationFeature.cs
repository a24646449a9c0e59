/*
 * Pairs a tracing map feature with whether it is a valid circuit location.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	internal record struct CircuitLocationFeature(ServiceContracts.TracingMapFeature tracingMapFeature, bool isValidCircuitLocation);
}
