/*
 * Code-behind for a metro-styled dialog window; its constructor only loads the layout defined in
 * the matching XAML through InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.FullMotionVideo.Dialogs
{
    /// <summary>
    /// Interaction logic for PPTExportConfigurationView.xaml
    /// </summary>
    internal partial class PPTExportConfigurationView : MetroWindow
    {
        public PPTExportConfigurationView()
        {
            InitializeComponent();
        }
    }
}
