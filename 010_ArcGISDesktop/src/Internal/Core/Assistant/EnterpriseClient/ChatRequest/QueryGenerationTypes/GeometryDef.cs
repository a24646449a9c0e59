/*
 * Holds a geometry column's shape type, M and Z flags and spatial reference, and requires each of
 * them in the object initializer.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

public sealed class GeometryDef
{
    public required mitaDorType GeometryType { get; set; }

    public required bool HasM { get; set; }

    public required bool HasZ { get; set; }

    public required SpatialReference SpatialReference { get; set; }
}
