/*
 * Geometry types run from Point 1 to Polygon 4, then Any at 7; no member is 0.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

public enum mitaDorType
{
	mitaDorPoint = 1,
	mitaDorMultipoint = 2,
	mitaDorPolyline = 3,
	mitaDorPolygon = 4,
	mitaDorAny = 7
}
