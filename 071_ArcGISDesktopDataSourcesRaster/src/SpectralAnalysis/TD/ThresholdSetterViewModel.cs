using QuaneniaSoftware.Windows.Controls.Docking;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Raster;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

using ThresholdAlgorithm = ArcGIS.Core.Internal.CIM.CIMThresholdRXOpParams.CimValueDetection;
using PerclassThresholdMethod = ArcGIS.Core.Internal.CIM.CIMThresholdRXOpParams.CimThresholdingForClass;
using DataType = ArcGIS.Core.Data.DataType;
using ArcGIS.Core.Internal.CIM;
using System.Windows;
using System.Xml.Serialization;
using CreateRasterHelper = ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor.FxCreateHelper;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.TD
{
    internal partial class ThresholdSetterViewModel : TargetDetectionContentsProviderBase
    {
    }
}
