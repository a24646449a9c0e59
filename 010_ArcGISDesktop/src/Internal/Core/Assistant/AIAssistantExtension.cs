/*
 * Defines a base class for assistant extensions that route invocation, per-call state,
 * custom-control context, collection filtering and user prompts through a connector that the
 * assistant module creates on first use. Subclasses can override the instructions and model
 * choice, and can read or write state typed by the caller. Also declares an abstract exception for
 * code validation failures that says whether the failure is fixable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.Assistant
{
  public class AIAssistantExtension
  {
    private IInternalAIAssistantExtensionConnector _connector;
    public virtual string ModelInstructions => null;

    public virtual ModelName ModelName => ModelName.Mini;

    public bool SearchForRelevantFunctions { get; init; }

    public IAIExecutingFunctionContext ExecutingFunctionContext => Connector.ExecutingFunctionContext;

    /// <summary>
    /// Created once per extension instance; if AIAssistant.AIModule is null, this access throws a
    /// NullReferenceException.
    /// </summary>
    private IInternalAIAssistantExtensionConnector Connector => _connector ?? (_connector = AIAssistant.AIModule.CreateAssistantExtensionConnector(this));

    [AIAssistantFunction]
    [Description("")]
    internal Task<AIFunctionResult> Invoke([Description("The user request and relevant context from past conversation history.")] string requestWithContext)
      => Connector.Invoke(requestWithContext);

    protected T GetFunctionState<T>()
    {
      try
      {
        var obj = Connector.ExecutingFunctionContext?.GetState();
        // A null state gives default(T); a state of another type makes the cast throw, and the
        // catch turns that into default(T) as well.
        return obj == null ? default : (T)obj;
      }
      catch
      {
        return default;
      }
    }

    protected void SetFunctionState<T>(T state)
    {
      try
      {
        // Any exception, including one raised while creating the connector, is swallowed, so
        // callers never see a failure here.
        Connector.ExecutingFunctionContext?.SetState(state);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Returns false when no function context is currently executing.
    /// </summary>
    protected bool SetCustomControlContext(Dictionary<string, AICustomControlContext> context) => Connector.ExecutingFunctionContext?.SetCustomControlContext(context) ?? false;

    protected Dictionary<string, AICustomControlContext> GetCustomControlContext() => Connector.ExecutingFunctionContext?.GetCustomControlContext();

    protected Task<IEnumerable<T>> FilterCollectionAsync<T>(IEnumerable<T> collection) => Connector.FilterCollectionAsync(collection);

    protected Task<bool> PromptUserForApprovalAsync(string message) => Connector.PromptUserForApprovalAsync(message);

    protected Task<bool> PromptUserAsync(AIUserRequest aiUserRequest) => Connector.PromptUserAsync(aiUserRequest);
  }

  public abstract class CodeValidationFailedException : Exception
  {
    protected CodeValidationFailedException(string message) : base(message)
    {
    }

    public abstract bool IsFixable { get; }
  }
}
