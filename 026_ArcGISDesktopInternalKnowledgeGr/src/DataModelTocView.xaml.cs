/*
 * Code-behind for a WPF user control that only loads its XAML layout.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public partial class DataModelTocView : UserControl
    {
        public DataModelTocView()
        {
            InitializeComponent();
        }
    }
}
