/*
 * Geometry description for a graph property: any initializer must set GeometryType, while HasM and
 * HasZ both default to false.
 */
using System.Diagnostics.CodeAnalysis;using System.Text.Json.Serialization;

using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public sealed class GraphGeometryDef
{
	public required mitaDorType GeometryType { get; set; }
	public bool HasM { get; set; }
	public bool HasZ { get; set; } = false;
}
