/*
 * Defines the interfaces that assistant code uses to reach the AI module. Enterprise skills turn a
 * request string into an enterprise request context, build WPF controls for that context and may
 * override a received response. Other interfaces cover searching for and invoking geoprocessing
 * tools, and a per-call context that holds state, custom-control contexts and delayed results. The
 * rest are an extension connector, the module's model and enterprise-skill calls, and the model
 * names held in the options.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIRequest;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIResponse;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.Http;
using System.Collections;
using System.Security.RightsManagement;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core.Assistant
{
	public interface IAIEnterpriseSkill
	{
		char DataContextChar { get; }
		bool CanCreateDataContextControl { get; }
		bool CanCreatePopupDataContextControl { get; }
		FrameworkElement CreateDataContextControl(AIEnterpriseRequestContext context);
		FrameworkElement CreatePopupDataContextControl(AIEnterpriseRequestContext context);
		/// <summary>
		/// The result has the same type that both Create…Control methods take, so it can be passed
		/// straight to them.
		/// </summary>
		Task<AIEnterpriseRequestContext> GetChatRequestContext(string request);
		/// <summary>
		/// The CancelableProgressorSource is handed in so that the work done in reaction to a
		/// response can report progress and be canceled through it.
		/// </summary>
		Task<AIResponseOverride> OnResponseReceived(AIEnterpriseConversationItem enterpriseItem, CancelableProgressorSource progressorSource);
	}

	public interface IAIExecuteGPFunction
	{
		Task<AIFunctionResult> InvokeGeoprocessingTool(Dictionary<string, object> values);
		Task<List<ArcGIS.Desktop.Core.Geoprocessing.IGPItemInfo>> SearchGeoprocessingTool(
			string searchText, int topk);
	}

	public interface IAIExecutingFunctionContext
	{
		string UserAsk { get; }
		/// <summary>
		/// State is held as a plain object, so GetState callers must cast it back to whatever type
		/// was stored with SetState.
		/// </summary>
		void SetState(object value);
		object GetState();
		bool SetCustomControlContext(Dictionary<string, AICustomControlContext> context);
		Dictionary<string, AICustomControlContext> GetCustomControlContext();

		void AddDelayedResult(AIFunctionResult aIFunctionResult);
	}

	public interface IInternalAIAssistantExtensionConnector
    {
		Task<AIFunctionResult> Invoke(string requestWithContext);
		Task<IEnumerable<T>> FilterCollectionAsync<T>(IEnumerable<T> collection);
		IAIExecutingFunctionContext ExecutingFunctionContext { get; }

		Task<bool> PromptUserForApprovalAsync(string message);
		Task<bool> PromptUserAsync(AIUserRequest aiUserRequest);

	}

	public interface IInternalAIModule
	{
		AIConversationItem ActiveResponseResult { get; }
		IAIExecutingFunctionContext ExecutingFunctionContext { get; }
		IInternalAIOptions AIOptions { get; }
		/// <summary>
		/// Only userAsk is required. Callers that omit the rest get maxTokens 100, temperature 0,
		/// and null or default for every other argument.
		/// </summary>
		Task<string>
		InvokeAsync(
			string userAsk,
			string systemPrompt = null,
			int maxTokens = 100,
			double temperature = 0,
			List<string> skillFunctionIds = null,
			ModelName modelName = default,
			CancellationToken cancellationToken = default,
			List<AIImageContent> images = null,
            string reasoningEffort = null);

        /// <summary>
        /// The three YAML overloads differ in their source. This one takes a path with an assembly,
        /// the next a YAML string and the last a file path, and the last two also take the
        /// doesYamlComeFromPro flag.
        /// </summary>
        Task<string> InvokeFunctionFromYamlAsync(string yamlPath, System.Reflection.Assembly assembly, AIArguments arguments, ModelName modelName = default, CancellationToken cancellationToken = default, string reasoningEffort = null);

        Task<string> InvokeFunctionFromYamlAsync(string yaml, bool doesYamlComeFromPro, AIArguments arguments, ModelName modelName = default, CancellationToken cancellationToken = default, string reasoningEffort = null);

        Task<string> InvokeFunctionFromYamlFileAsync(string yamlFilePath, bool doesYamlComeFromPro, AIArguments arguments, ModelName modelName = default, CancellationToken cancellationToken = default, string reasoningEffort = null);

		/// <summary>
		/// This overload is chosen by request type: a ChatRequest yields a PollingResponse, while a
		/// DataQualityAPIRequest (next line) yields a DataQualityAPIResponse.
		/// </summary>
		Task<PollingResponse> InvokeEnterpriseSkillAsync(ChatRequest request, SkillName skillName, CancellationToken cancellationToken = default);
		Task<DataQualityAPIResponse> InvokeEnterpriseSkillAsync(DataQualityAPIRequest apiRequest, SkillName skillName, CancellationToken cancellationToken = default);
		Task<IEnumerable<T>> FilterCollectionAsync<T>(IEnumerable<T> collection, string userRequest, CancellationToken cancellationToken = default);
		IInternalAIAssistantExtensionConnector CreateAssistantExtensionConnector(AIAssistantExtension assistantExtension);
	}

	public interface IInternalAIOptions
	{
		string ModelFull { get; }
		string ModelMini { get; }
		string ModelFull4_1 { get; }
		string ModelMini4_1 { get; }
		string ModelFull_OSS { get; }
	}
}
