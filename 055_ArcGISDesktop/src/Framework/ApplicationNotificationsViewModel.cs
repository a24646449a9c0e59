using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Framework
{
    /// <summary>
    /// The page of the application's notifications: the list the notification manager keeps.
    /// </summary>
    internal class ApplicationNotificationsViewModel : Page
    {
        public ApplicationNotificationsViewModel()
        {
        }

        public ObservableCollection<NotificationItem> NotificationItems => NotificationManager.Current.NotificationItems;
    }
}
