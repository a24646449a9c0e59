/*
 * Code-behind for a WPF user control whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal partial class DifferentZIntersectionCheckView : UserControl
    {
        public DifferentZIntersectionCheckView()
        {
            InitializeComponent();
        }
    }
}
