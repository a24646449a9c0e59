/*
 * Code-behind for this export window, which only loads its XAML layout and leaves behavior to the
 * bound view model.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
    /// <summary>
    /// Interaction logic for VMTIToFeatureDialogView.xaml
    /// </summary>
    internal partial class VMTIToFeatureDialogView : MetroWindow
    {
        public VMTIToFeatureDialogView()
        {
            InitializeComponent();
        }
    }
}
