/*
 * Code-behind for the SelectSessionDialogView window; its constructor only loads the XAML-defined
 * content through InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
    /// <summary>
    /// Interaction logic for SelectSessionDialogView.xaml
    /// </summary>
    internal partial class SelectSessionDialogView : MetroWindow
    {
        public SelectSessionDialogView()
        {
            InitializeComponent();
        }
    }
}
