/*
 * Code-behind for the UpdateVersionView window; its constructor only loads the XAML-defined
 * content through InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
    /// <summary>
    /// Interaction logic for UpdateVersionView.xaml
    /// </summary>
    internal partial class UpdateVersionView : MetroWindow
    {
        public UpdateVersionView()
        {
            InitializeComponent();
        }
    }
}
