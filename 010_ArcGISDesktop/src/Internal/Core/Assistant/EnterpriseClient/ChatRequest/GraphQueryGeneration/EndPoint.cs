/*
 * A relationship end point given as two required entity type names, origin first and destination
 * second.
 */
using System.Diagnostics.CodeAnalysis;using System.Text.Json.Serialization;


namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public sealed class EndPoint
{
    public required string OriginEntityType { get; set; }
    public required string DestinationEntityType { get; set; }
}
