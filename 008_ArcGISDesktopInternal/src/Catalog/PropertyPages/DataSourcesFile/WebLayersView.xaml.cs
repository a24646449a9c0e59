/*
 * Code-behind for the web layers page's WPF user control. The constructor's call to
 * InitializeComponent loads the layout defined in the paired XAML, and that is the only behavior
 * here; no data or logic is set in code.
 */
using System.Windows.Controls;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Extensions;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    /// <summary>
    ///     Data Sources - File - Web Layers Page Interaction Logic
    /// </summary>
    public partial class WebLayersView : UserControl
    {
        #region constructors

        public WebLayersView()
        {
            InitializeComponent();
        }

        #endregion constructors
    }
}
