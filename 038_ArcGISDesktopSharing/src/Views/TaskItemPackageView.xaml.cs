/*
 * Code-behind for a WPF view whose hyperlinks open their target URI through the operating system
 * shell instead of navigating inside the view.
 */
using System;
using System.Windows.Navigation;
using System.Diagnostics;

namespace ArcGIS.Desktop.Sharing.Views
{
    /// <summary>
    /// Interaction logic for TaskItemPackageView.xaml
    /// </summary>
    internal partial class TaskItemPackageView
    {
        #region  Constructor and Hyperlink
        public TaskItemPackageView()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = e.Uri.AbsoluteUri, UseShellExecute = true });
            }
            catch(Exception)
            {}
            // Marking the request handled stops WPF from also trying to navigate the hyperlink
            // itself.
            e.Handled = true;
        }
        #endregion
    }
}
