/*
 * Code-behind that loads the designer view's XAML layout, then sets up its main splitter.
 */
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Media.Animation;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
    public partial class DataModelDesignerView : UserControl
    {
        public DataModelDesignerView()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the XAML-named MainSplitter.
            MainSplitter.SetTargetComponents(0, 2, 65, 35, false);
        }
    }
}
