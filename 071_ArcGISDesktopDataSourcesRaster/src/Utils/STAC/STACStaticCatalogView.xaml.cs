/*
 * Code-behind for a WPF user control that shows a static STAC catalog; it holds no logic of its
 * own beyond building its XAML content.
 */
using ESRI.ArcGIS.ItemIndex;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json.Linq;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Web;
using System.Collections.Concurrent;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    /// <summary>
    /// STACStaticCatalogView.xaml 的交互逻辑
    /// </summary>
    internal partial class STACStaticCatalogView : UserControl
    {
        public STACStaticCatalogView()
        {
            // Loads the control's XAML markup and connects its named elements, so it must run
            // before any of those elements are used.
            InitializeComponent();
        }
    }
}
