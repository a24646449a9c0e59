using System.Collections.Generic;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// Subscribes to the server's messages about jobs and answers the steps that ask for information
    /// (WorkflowClientModule.NotificationManager). Each call needs a connection and runs off the UI thread.
    /// </summary>
    public interface INotificationManager
    {
        ISet<string> GetSubscribedJobIds();
        void SubscribeToJobs(List<string> jobIds);
        void UnsubscribeFromJobs(List<string> jobIds);
        void UnsubscribeFromAllJobs();
        void SendStepResponse(StepResponse response);
    }

    /// <summary>
    /// The notification manager's members that only the client itself uses.
    /// </summary>
    internal interface INotificationManagerInternal : INotificationManager
    {
        /// <summary>The id under which this manager's subscriptions are kept.</summary>
        string SubscriberId { get; }
        bool IsMessageTooComplexForWebSocketMessaging(object message);
    }
}
