/*
 * Code-behind for the model page's WPF user control. The constructor's call to InitializeComponent
 * loads the layout from the paired XAML, and that is the only behavior here; no data or logic is
 * set in code.
 */
using System.Windows.Controls;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    /// <summary>
    ///     Data Sources - File - Model Page Interaction Logic
    /// </summary>
    public partial class ModelView : UserControl
    {
        #region constructors

        public ModelView()
        {
            InitializeComponent();
        }

        #endregion constructors
    }
}
