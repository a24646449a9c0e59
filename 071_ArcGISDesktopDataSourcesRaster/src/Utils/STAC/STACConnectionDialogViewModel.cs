/*
 * Dialog-side view model that adds nothing of its own: its parameterless constructor only calls
 * the base constructor, so all connection behavior comes from STACConnectionViewModel.
 */
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System.Security.Policy;
using System.Windows;
using System.Windows.Media.Media3D;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    /// <summary>
    /// Dialog view of the STAC Connection preview.
    /// </summary>
    internal class STACConnectionDialogViewModel : STACConnectionViewModel
    {
        public STACConnectionDialogViewModel()
            : base()
        { }
    }
}
