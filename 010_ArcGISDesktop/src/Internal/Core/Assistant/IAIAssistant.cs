/*
 * Declares the contract for an AI assistant service: plain prompt calls, prompt functions defined
 * in YAML, enterprise skill calls, and filtering of a collection by a natural-language request. A
 * second interface checks code-chat answers and repairs them. An enum labels the kind of result a
 * function call yields. Every method returns a Task, and all but FixResponceAsync accept a
 * CancellationToken, so a caller can abandon a long model request.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIRequest;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIResponse;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using static ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.PollingResponse;


namespace ArcGIS.Desktop.Internal.Core.Assistant
{
  public interface IAIAssistant
  {
    AIConversationItem ActiveResponseResult { get; }
    IAIExecutingFunctionContext ExecutingFunctionContext { get; }
    /// <summary>
    /// Only userAsk is required. Left at their defaults, maxTokens is 100, temperature is 0.0, and
    /// the skill list, model name, images and reasoning effort stay null.
    /// </summary>
    Task<string> InvokeAsync(string userAsk, string systemPrompt = null, int maxTokens = 100, double temperature = 0.0,
      List<string> skillFunctionIds = null, ModelName modelName = null, CancellationToken cancellationToken = default(CancellationToken),
      List<AIImageContent> images = null, string reasoningEffort = null);
    /// <summary>
    /// The three YAML overloads differ in where the YAML comes from: a path resolved against the
    /// given assembly, the YAML text itself, or a file path. The last two add a flag telling
    /// whether the YAML comes from Pro.
    /// </summary>
    Task<string> InvokeFunctionFromYamlAsync(string yamlPath, System.Reflection.Assembly assemblyToLoadYamlFrom, AIArguments arguments,
      ModelName modelName = null, CancellationToken cancellationToken = default(CancellationToken), string reasoningEffort = null);

    Task<string> InvokeFunctionFromYamlAsync(string yaml, bool doesYamlComeFromPro, AIArguments arguments,
      ModelName modelName = null, CancellationToken cancellationToken = default(CancellationToken), string reasoningEffort = null);

    Task<string> InvokeFunctionFromYamlFileAsync(string yamlFilePath, bool doesYamlComeFromPro, AIArguments arguments,
      ModelName modelName = null, CancellationToken cancellationToken = default(CancellationToken), string reasoningEffort = null);

    /// <summary>
    /// The two InvokeEnterpriseSkillAsync methods are overloaded by request type. A ChatRequest
    /// yields a PollingResponse, while the DataQualityAPIRequest overload returns a nullable
    /// response that callers must check for null.
    /// </summary>
    Task<PollingResponse> InvokeEnterpriseSkillAsync(ChatRequest request, SkillName skillName, CancellationToken cancellationToken = default);

    Task<IEnumerable<T>> FilterCollectionAsync<T>(IEnumerable<T> collection, string userRequest, CancellationToken cancellationToken = default);

    Task<DataQualityAPIResponse?> InvokeEnterpriseSkillAsync(DataQualityAPIRequest request,
      SkillName skillName, CancellationToken cancellationToken = default);
  }

  public interface IAICodeChatExtension
  {
    /// <summary>
    /// Returns the response and the text to show for it in the chat.
    /// </summary>
    Task<(string response, string formattedText)> ValidateResponceAsync(string userAsk, string responce, CancellationToken cancellationToken);
    Task<AIArguments> FixResponceAsync(CodeValidationFailedException error);
  }

  internal enum AIFunctionResultType
  {
    AIFunctionResult,
    AIFunctionError,
    AIUserRequest
  }
}
