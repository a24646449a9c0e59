/*
 * Kinds of chat request context, numbered from 0 in listed order. SqlGenerationRequest is 0 and
 * the default, and ArcadeCodeGenerationRequest is 5.
 */
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlGeneration;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlWhereClauseGeneration;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest;

public enum RequestContextType
{
	SqlGenerationRequest = 0,
	SqlWhereClauseGenerationRequest,
	GraphQueryGenerationRequest,
	DocAIAssistantRequest,
	ArcpyCodeRequest,
	ArcadeCodeGenerationRequest
}
