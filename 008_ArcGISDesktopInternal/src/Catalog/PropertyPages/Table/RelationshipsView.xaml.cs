/*
 * Code-behind for the relationships page view, whose constructor only loads its XAML-defined
 * content through InitializeComponent.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Table
{
    /// <summary>
    /// Interaction logic for RelationshipsView.xaml
    /// </summary>
    public partial class RelationshipsView : UserControl
    {
        public RelationshipsView()
        {
            InitializeComponent();
        }
    }
}
