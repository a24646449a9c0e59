using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Keeps the job ids this instance has subscribed to so that Dispose can unsubscribe from them.
  /// </summary>
  internal class NotificationManager : WorkflowManager, INotificationManagerInternal, INotificationManager, IDisposable
  {    
    private IProjectHelper projectHelper;

    /// <summary>
    /// A fresh id per instance, so subscriptions from separate managers do not clash.
    /// </summary>
    internal string notificationManagerId = Guid.NewGuid().ToString();

    /// <summary>
    /// A set, so subscribing to the same id twice keeps one entry.
    /// </summary>
    private ISet<string> subscribedJobIds = new HashSet<string>();

    internal NotificationManager(IWorkflowClientModule workflowModule) : base(workflowModule)
    {
    }

    /// <summary>
    /// Created lazily on first read; the setter lets a different helper be supplied instead.
    /// </summary>
    internal IProjectHelper ProjectHelper
    {
      get
      {
        if (projectHelper == null)

          projectHelper = new ProjectHelper();
        return projectHelper;
      }
      set
      {
        projectHelper = value;
      }
    }

    /// <summary>
    /// Gets the subscriber id used when subscribing to jobs.
    /// </summary>
    /// <value>
    /// The subscriber id.
    /// </value>
    public string SubscriberId => notificationManagerId;

    /// <summary>
    /// Gets the subscribed job ids.
    /// </summary>
    /// <returns></returns>
    public ISet<string> GetSubscribedJobIds()
    {
      // Returns a copy so callers cannot change the tracked set.
      return new HashSet<string>(subscribedJobIds);
    }

    /// <summary>
    /// Subscribes to the specified jobs.
    /// </summary>
    /// <param name="jobIds">List of job ids.</param>
    /// <exception cref="NotConnectedException">If manager is no longer connected to the client.</exception>
    public void SubscribeToJobs(List<string> jobIds)
    {
      // Must run off the UI thread, as the message handler calls can block.
      ThreadUtilities.EnsureBackgroundThread();

      if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.MessageHandler == null)
        throw new NotConnectedException();

      // The local set is updated before the send, so if Subscribe throws the ids are still tracked
      // and Dispose will still try to unsubscribe them.
      subscribedJobIds.UnionWith(jobIds);
      WorkflowModuleInstance.MessageHandler.Subscribe(jobIds, SubscriberId);
    }

    /// <summary>
    /// Unsubscribes from the specified jobs.
    /// </summary>
    /// <param name="jobIds">List of job ids.</param>
    /// <exception cref="NotConnectedException">If manager is no longer connected to the client.</exception>
    public void UnsubscribeFromJobs(List<string> jobIds)
    {
      ThreadUtilities.EnsureBackgroundThread();

      if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.MessageHandler == null)
        throw new NotConnectedException();

      // Removed locally before the handler call; ids that were never subscribed are ignored by
      // ExceptWith.
      subscribedJobIds.ExceptWith(jobIds);
      WorkflowModuleInstance.MessageHandler.Unsubscribe(notificationManagerId, jobIds);

    }

    /// <summary>
    /// Unsubscribes from all jobs.
    /// </summary>
    /// <exception cref="NotConnectedException">If manager is no longer connected to the client.</exception>
    public void UnsubscribeFromAllJobs()
    {
      ThreadUtilities.EnsureBackgroundThread();

      if (!WorkflowModuleInstance.IsConnectedInternal ||  WorkflowModuleInstance.MessageHandler == null)
        throw new NotConnectedException();

      // Clears subscriptions locally and at the handler.
      subscribedJobIds.Clear();
      WorkflowModuleInstance.MessageHandler.UnsubscribeAll();
    }

    /// <summary>
    /// Sends the step response.
    /// </summary>
    /// <param name="response">The response.</param>
    /// <exception cref="NotConnectedException">If manager is no longer connected to the client.</exception>
    public void SendStepResponse(StepResponse response)
    {
      ThreadUtilities.EnsureBackgroundThread();

      if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.MessageHandler == null)
        throw new NotConnectedException();

      // A false return from the handler is turned into an exception so callers cannot miss the
      // failure.
      if (!WorkflowModuleInstance.MessageHandler.SendStepResponse(response))
      {
        Logger.Log( () => $"Failed to send step response", 5, $"{nameof(SendStepResponse)}" );
        throw new JobExecutionException($"Failed to send step response");
      }
    }

    /// <summary>
    /// Determines whether [is message too complex for web socket messaging].
    /// </summary>
    /// <param name="message">The message.</param>
    /// <returns></returns>
    public bool IsMessageTooComplexForWebSocketMessaging(object message)
    {
      // No connection check here, so a null MessageHandler throws instead of raising
      // NotConnectedException.
      return WorkflowModuleInstance.MessageHandler.IsMessageTooComplexForWebSocket(message);
    }

    /// <summary>
    /// Releases all resources used by this instance.
    /// </summary>
    public void Dispose()
    {
      // Any failure is logged and not rethrown, so disposal always finishes.
      try
      {
        // Sends a copy of the ids, and only when there are any.
        if(subscribedJobIds.Count > 0)
          WorkflowModuleInstance.MessageHandler.Unsubscribe(notificationManagerId, subscribedJobIds.ToList());
      }
      catch (Exception e)
      {
        // The ids are read before the set is cleared so they show up in the log.
        var jobIds = string.Join(", ", subscribedJobIds);

        Logger.Log( () => $"Unable to unsubscribe from jobs ({jobIds}): {e.Message}", 5, $"{nameof(Dispose)}" );
      }
      // Cleared even after a failed unsubscribe, so a second Dispose sends nothing.
      subscribedJobIds.Clear();
    }
  }
}
