/*
 * Code-behind for a WPF user control that only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public partial class OverviewDetailsPageView : UserControl
    {
        public OverviewDetailsPageView()
        {
            InitializeComponent();
        }
    }
}
