/*
 * Code-behind for the unnecessary-nodes check view; the constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for UnnecessaryNodesCheckView.xaml
    /// </summary>
    internal partial class UnnecessaryNodesCheckView : UserControl
    {
        public UnnecessaryNodesCheckView()
        {
            InitializeComponent();
        }
    }
}
