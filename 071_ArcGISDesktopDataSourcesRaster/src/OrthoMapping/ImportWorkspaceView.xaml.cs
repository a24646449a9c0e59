/*
 * Window code-behind derived from MetroWindow, with no logic beyond its constructor loading the
 * layout declared in the matching XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Utilities;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Text.Json;
using System.Text.Json.Serialization;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary> 
    /// Interaction logic for ImportWorkspaceView.xaml 
    /// </summary> 
    internal partial class ImportWorkspaceView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public ImportWorkspaceView()
        {
            // This builds the elements declared in the markup, so any code that touches those
            // named controls must run after this call.
            InitializeComponent();
        }
    }
}
