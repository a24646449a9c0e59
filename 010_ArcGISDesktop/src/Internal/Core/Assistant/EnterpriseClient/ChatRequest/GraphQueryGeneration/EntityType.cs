/*
 * A graph entity type that adds nothing, so it has exactly the members of NamedObjectType.
 */
using System.Diagnostics.CodeAnalysis;using System.Text.Json.Serialization;

using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public sealed class EntityType : NamedObjectType
{}
