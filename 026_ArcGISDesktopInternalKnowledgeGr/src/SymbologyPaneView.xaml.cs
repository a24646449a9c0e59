/*
 * WPF user control whose constructor only loads its layout from the paired XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public partial class SymbologyPaneView : UserControl
    {
        public SymbologyPaneView()
        {
            InitializeComponent();
        }
    }
}
