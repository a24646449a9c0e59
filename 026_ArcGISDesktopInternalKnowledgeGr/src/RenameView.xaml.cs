/*
 * Code-behind for a metro-styled dialog window that only loads its XAML layout.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal partial class RenameView : MetroWindow
    {
        public RenameView()
        {
            InitializeComponent();
        }
    }
}
