/*
 * Shows a version-check window with the given message and three ways out, each of which closes the
 * window. Snooze saves a snooze flag and the current UTC time to the user settings. Dismiss saves
 * a setting that turns the version warning off. The hyperlink sets MainWindow.StartupID, which
 * WebTier_Loaded opens when it has no current address and no topic argument.
 */
using System;

namespace ArcGIS.Pro.Help
{
    public partial class VersionNotification : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {

        public VersionNotification(string message)
        {
            InitializeComponent();
            this.Title = Properties.Resources.VersionCheckTitle;
            Message.Text = message;
        }

        private void Snooze_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DateTime currentDate = DateTime.UtcNow;
            // The time is saved as text in the current culture's default format, so code that
            // reads SnoozeDate back must parse that format.
            string date = currentDate.ToString();
            Properties.Settings.Default.Snooze = true;
            Properties.Settings.Default.SnoozeDate = date;
            Properties.Settings.Default.Save();
            this.Close();
        }

        private void Dismiss_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Properties.Settings.Default.ShowVersionWarning = false;
            Properties.Settings.Default.Save();
            this.Close();
        }

        private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
            // This runs after Close, so the StartupID takes effect only where it is read later,
            // such as WebTier_Loaded.
            MainWindow.StartupID = "120001701";
        }
    }
}
