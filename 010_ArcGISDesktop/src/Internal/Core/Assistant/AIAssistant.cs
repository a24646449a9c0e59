/*
 * Exposes a process-wide assistant that forwards each interface call to a module found in the
 * framework by id. Both the singleton and the module are created on first access and cached in
 * static fields, so later calls reuse them. When the lookup finds nothing, or finds a module that
 * doesn't implement IInternalAIModule, the properties and invocation methods return null and
 * collection filtering returns its input unchanged, rather than throwing.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIRequest;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIResponse;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.Assistant
{
  public class AIAssistant : IAIAssistant
  {
    private static IInternalAIModule _aiModule;
    private static IAIAssistant _aiAssistant;

    /// <summary>
    /// Reads build a default AIAssistant only when nothing has been assigned yet.
    /// </summary>
    public static IAIAssistant Instance
    {
      get => _aiAssistant ?? (_aiAssistant = new AIAssistant());
      // The internal setter lets code in this assembly swap in another IAIAssistant
      // implementation, which later reads then return.
      internal set => _aiAssistant = value;
    }

    AIConversationItem IAIAssistant.ActiveResponseResult => AIModule?.ActiveResponseResult;

    IAIExecutingFunctionContext IAIAssistant.ExecutingFunctionContext => AIModule?.ExecutingFunctionContext;

    /// <summary>
    /// The ?? fallback turns a missing module into a completed task holding null, so awaiting
    /// callers receive null instead of hitting a NullReferenceException.
    /// </summary>
    Task<string> IAIAssistant.InvokeAsync(string userAsk, string systemPrompt, int maxTokens, double temperature,
      List<string> skillFunctionIds, ModelName modelName, CancellationToken cancellationToken, List<AIImageContent> images, string reasoningEffort) => AIModule?.InvokeAsync(userAsk, systemPrompt, maxTokens, temperature, skillFunctionIds, modelName, cancellationToken, images, reasoningEffort) ?? Task.FromResult<string>(null);

    Task<string> IAIAssistant.InvokeFunctionFromYamlAsync(string yamlPath, Assembly assembly,
      AIArguments arguments, ModelName modelName, CancellationToken cancellationToken, string reasoningEffort) => AIModule?.InvokeFunctionFromYamlAsync(yamlPath, assembly, arguments, modelName, cancellationToken, reasoningEffort) ?? Task.FromResult<string>(null);

    Task<string> IAIAssistant.InvokeFunctionFromYamlAsync(string yaml, bool doesYamlComeFromPro,
      AIArguments arguments, ModelName modelName, CancellationToken cancellationToken, string reasoningEffort) => AIModule?.InvokeFunctionFromYamlAsync(yaml, doesYamlComeFromPro, arguments, modelName, cancellationToken, reasoningEffort) ?? Task.FromResult<string>(null);

    Task<string> IAIAssistant.InvokeFunctionFromYamlFileAsync(string yamlFilePath,
      bool doesYamlComeFromPro, AIArguments arguments, ModelName modelName, CancellationToken cancellationToken, string reasoningEffort) => AIModule?.InvokeFunctionFromYamlFileAsync(yamlFilePath, doesYamlComeFromPro, arguments, modelName, cancellationToken, reasoningEffort) ?? Task.FromResult<string>(null);

    Task<PollingResponse> IAIAssistant.InvokeEnterpriseSkillAsync(ChatRequest request,
      SkillName skillName, CancellationToken cancellationToken) => AIModule?.InvokeEnterpriseSkillAsync(request, skillName, cancellationToken) ?? Task.FromResult<PollingResponse>(null);

    /// <summary>
    /// Unlike the other forwarders, this one falls back to the original collection, so with no
    /// module the result is simply unfiltered.
    /// </summary>
    Task<IEnumerable<T>> IAIAssistant.FilterCollectionAsync<T>(IEnumerable<T> collection, string userRequest, CancellationToken cancellationToken) => AIModule?.FilterCollectionAsync(collection, userRequest, cancellationToken) ?? Task.FromResult(collection);

    Task<DataQualityAPIResponse> IAIAssistant.InvokeEnterpriseSkillAsync(DataQualityAPIRequest apiRequest, SkillName skillName, CancellationToken cancellationToken) => AIModule?.InvokeEnterpriseSkillAsync(apiRequest, skillName, cancellationToken) ?? Task.FromResult<DataQualityAPIResponse>(null);

    internal static IInternalAIModule AIModule
    {
      // A failed lookup or failed cast leaves the field null, so the search repeats on each access
      // until a module is found; after that the cached module is reused.
      get => _aiModule ?? (_aiModule = FrameworkApplication.FindModule("esri_assistant_module") as IInternalAIModule);
    }
  }
}
