/*
 * Defines a filter window whose constructor only loads its markup; it holds no state or handlers
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// Interaction logic for TiePointsFilterView.xaml
    /// </summary>
    internal partial class TiePointsFilterView : MetroWindow
    {
        public TiePointsFilterView()
        {
            InitializeComponent();
        }
    }
}
