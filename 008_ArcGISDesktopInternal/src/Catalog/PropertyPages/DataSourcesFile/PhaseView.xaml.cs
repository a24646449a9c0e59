/*
 * Code-behind for the phase page's WPF user control. The constructor's call to InitializeComponent
 * loads the layout from the paired XAML, and that is the only behavior here; no data or logic is
 * set in code.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    /// <summary>
    ///     Data Sources - File - Phase Page Interaction Logic
    /// </summary>
    public partial class PhaseView : UserControl
    {
        #region constructors

        public PhaseView()
        {
            InitializeComponent();
        }

        #endregion constructors
    }
}
