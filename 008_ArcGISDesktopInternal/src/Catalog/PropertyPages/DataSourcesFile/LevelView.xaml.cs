/*
 * Code-behind for the level page's WPF user control. The constructor's call to InitializeComponent
 * loads the layout from the paired XAML, and that is the only behavior here; no data or logic is
 * set in code.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    /// <summary>
    ///     Data Sources - File - Level Page Interaction Logic
    /// </summary>
    public partial class LevelView : UserControl
    {
        #region constructors

        public LevelView()
        {
            InitializeComponent();
        }

        #endregion constructors
    }
}
