/*
 * A WPF user control with no logic of its own beyond building its XAML-defined content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for FindInvalidEventCheckView.xaml
    /// </summary>
    internal partial class FindInvalidEventCheckView : UserControl
    {
        public FindInvalidEventCheckView()
        {
            // Builds the elements declared in the XAML; without this call the control stays empty.
            InitializeComponent();
        }
    }
}
