/*
 * Declares task operations (designer check, open, asynchronous load and close) and in-app
 * notifications, each task operation returning success as a bool.
 */
using System.Threading.Tasks;

namespace JTXDesktopSteps
{
    // Project Helper Interface
    internal interface IProjectHelper
    {
        bool IsTaskDesignerEnabled();
        bool OpenTask(string taskItem, string taskName);
        Task<bool> LoadTaskFile(string taskFileName, string taskFilePath, string taskName);
        Task<bool> CloseTask(string taskID);

        // Show in-app notification
        void ShowNotification(string msg);
        /// <summary>
        /// Overload adding a title and image URL to the message.
        /// </summary>
        void ShowNotification(string title, string msg, string imageUrl);
    }
}
