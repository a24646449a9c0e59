/*
 * WPF user control with no logic of its own beyond building its markup-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for ValencyCheckView.xaml
    /// </summary>
    internal partial class ValencyCheckView : UserControl
    {
        public ValencyCheckView()
        {
            // Named elements from the markup stay null until this call assigns them.
            InitializeComponent();
        }

    }
}
