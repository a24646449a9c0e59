/*
 * Code-behind for a WPF user control. The constructor builds the XAML-defined content, and the
 * value-changed handler writes a DoubleEditBox's current Value back to itself, ignoring any other
 * sender.
 */
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Editors;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for FeatureOnFeatureCheckView.xaml
    /// </summary>
    internal partial class FeatureOnFeatureCheckView : UserControl
    {
        public FeatureOnFeatureCheckView()
        {
            InitializeComponent();
        }

        private void EditBox_ValueChanged(object sender, System.EventArgs e)
        {
            if (sender is DoubleEditBox editbox)
            {
                editbox.Value = editbox.Value;
            }
        }
    }
}
