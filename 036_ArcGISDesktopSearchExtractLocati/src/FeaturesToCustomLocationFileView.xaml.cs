/*
 * Restores this window's saved placement once its handle exists and saves the placement in
 * application settings when it closes. Unlike the editors, it uses WindowPlacement.SetPlacement
 * directly with no overlap adjustment, and it has no view-model veto on closing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using ArcGIS.Desktop.Internal.Framework.Win32;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    internal partial class FeaturesToCustomLocationFileView
    {
        public FeaturesToCustomLocationFileView()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            IntPtr handle = new WindowInteropHelper(this).Handle;
            WindowPlacement.SetPlacement(handle, Properties.Settings.Default.LXT_FeaturesToCustomLocationFile_Placement);
        }

        #region Window event handlers

        private void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            IntPtr handle = new WindowInteropHelper(this).Handle;
            Properties.Settings.Default.LXT_FeaturesToCustomLocationFile_Placement = WindowPlacement.GetPlacement(handle);

            // Saving here writes the placement each time the window closes, so the next instance
            // opens where this one was left.
            Properties.Settings.Default.Save();
        }

        #endregion Window event handlers
    }
}
