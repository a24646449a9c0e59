using System.Windows;
using ArcGIS.Desktop.Framework;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Drone2Map.UI
{
    /// <summary>
    /// Message boxes and dock panes of the application's window.
    /// </summary>
    internal static class UIUtils
    {
        public static MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.None)
        {
            return MessageBox.Show(message, caption, button, image);
        }

        /// <summary>Shows the dock pane of this id; focus moves to it when asked.</summary>
        public static void OpenDockPane(string id, bool focus)
        {
            FrameworkApplication.DockPaneManager.Find(id)?.Activate(focus);
        }

        /// <summary>Hides the dock pane of this id where it has been made.</summary>
        public static void CloseDockPane(string id)
        {
            if (FrameworkApplication.DockPaneManager.IsDockPaneCreated(id))
                FrameworkApplication.DockPaneManager.Find(id)?.Hide();
        }
    }
}
