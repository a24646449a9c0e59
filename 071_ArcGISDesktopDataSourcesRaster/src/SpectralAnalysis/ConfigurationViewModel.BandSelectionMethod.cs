/*
 * Declares a private enum nested in ConfigurationViewModel that names the ways bands can be
 * chosen: every band, or a selection by ID, by wavelength or by name.
 */
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Microsoft.Web.WebView2.Wpf;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json.Linq;


namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    internal partial class ConfigurationViewModel : AnomalyDetectionContentsProviderBase
    {
        private enum BandSelectionMethod
        {
            /// <summary>
            /// All takes -1, so it sits outside the 0 to 2 range shared by the other three members.
            /// </summary>
            All = -1,
            ID = 0,
            Wavelength = 1,
            Name = 2
        }
    }
}
