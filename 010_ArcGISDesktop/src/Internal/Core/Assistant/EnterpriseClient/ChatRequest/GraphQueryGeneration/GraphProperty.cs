/*
 * One property of a graph type. Name and FieldType are required, GeometryDef may be null, and
 * Alias and Role default to empty and Regular.
 */
using System.Diagnostics.CodeAnalysis;using System.Text.Json.Serialization;

using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public sealed class GraphProperty
{
	public required string Name { get; set; }
	public required esriFieldType FieldType { get; set; }

	public GraphGeometryDef? GeometryDef { get; set; }
	public string Alias { get; set; } = string.Empty;
	public GraphPropertyRole Role { get; set; } = GraphPropertyRole.Regular;
}
