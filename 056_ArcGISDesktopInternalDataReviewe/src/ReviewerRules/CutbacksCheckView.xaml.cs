/*
 * Code-behind for a WPF user control whose constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal partial class CutbacksCheckView : UserControl
    {
        public CutbacksCheckView()
        {
            InitializeComponent();
        }
    }
}
