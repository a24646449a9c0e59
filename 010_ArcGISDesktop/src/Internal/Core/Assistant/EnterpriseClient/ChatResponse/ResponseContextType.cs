/*
 * Kinds of response context, numbered from 0 in listed order. The error context is 0 and so the
 * default, and ArcadeCodeGenerationResponse is 9.
 */
using System.Text.Json.Serialization;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIResponse;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse;

public enum ResponseContextType
{
	ArcgisErrorAsContext = 0,
	SqlGenerationResponse,
	SqlWhereClauseGenerationResponse,
	GraphQueryGenerationResponse,
	DocAIAssistantContext,
	DocChatContext,
	DocChatOutputError,
	DataQualityAPIResponse,
	ArcpyCodeResponse,
	ArcadeCodeGenerationResponse
}
