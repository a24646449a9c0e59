using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model;
using ArcGIS.Desktop.Drone2Map.Logging;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
    /// <summary>
    /// Portal sharing contract: log messages, publish an item, check that the user may share, and
    /// pick a service name.
    /// </summary>
    internal interface IShareService
    {
        /// <summary>
        /// Calls any message logging implementation callbacks.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="messageType"></param>
        /// <param name="level"></param>
        void LogToProject(string message, MessageType messageType = MessageType.Info, ProjectLogLevel level = ProjectLogLevel.Basic);

        /// <summary>
        /// Publish data item and return a publish job.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="shareItemParameters"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<PublishServiceResult> PublishAsync(IShareItem item,
                                             IShareItemParameters shareItemParameters,
                                             CancellationToken token);

        /// <summary>
        /// Starts the upload and publish process of a data item.
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        Task<bool> ShareItemAsync(string itemId, IShareItemParameters parameters);
       
        /// <summary>
        /// Verifies that the user meets the requirements for a date item is publishable 
        /// to the services API.
        /// </summary>
        /// <param name="sharingJobs"></param>
        /// <returns></returns>
        Task<System.Tuple<bool, string>> CanShareServicesAsync(IList<SharingJob> sharingJobs);

        /// <summary>
        /// Account for possible existing service names by generating an available one
        /// </summary>
        /// <param name="item"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        string GetServiceName(IShareItem item, IShareItemParameters parameters);
    }
}
