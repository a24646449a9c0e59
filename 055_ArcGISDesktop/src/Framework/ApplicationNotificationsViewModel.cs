using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;

namespace ArcGIS.Desktop.Framework
{
    /// <summary>
    /// Notifications page with no content or behaviour of its own.
    /// </summary>
    internal class ApplicationNotificationsViewModel : Page
    {
        public ApplicationNotificationsViewModel()
        {
        }
    }
}
