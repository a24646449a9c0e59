/*
 * Enumerations for the spectral library view: where spectra come from, the wavelength unit, and
 * the USGS library's data kinds and chapters.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary
{
    internal enum SpectralSensorSourceType
    {
        Image,
        SpectralLibrary
    }

    /// <summary>
    /// The two units differ by a factor of 1000, so 0.65 micrometers is 650 nanometers, and a
    /// wavelength must be converted when its unit changes.
    /// </summary>
    internal enum WavelengthUnitType
    {
        micrometers,
        nanometers
    }

    internal enum USGSSpectralDataType
    {
        Measured,
        Convolved,
        Resampled,
        Oversampled
    }

    internal enum USGSSpectralChapter
    {
        /// <summary>
        /// NoChapter is 0, which is also what an unset field of this type holds.
        /// </summary>
        NoChapter,
        Minerals,
        Soils,
        Coatings,
        Liquids,
        Organics,
        Artificial,
        Vegetation
    }

}
