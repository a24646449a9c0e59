/*
 * Builds a dynamic, observable property bag of default settings for a raster type. It first
 * queries that type's full properties asynchronously. It then sorts the type into NITF, satellite
 * or scientific and fills defaults for compression, resampling, orthorectification, pansharpening,
 * footprints, nodata and band mapping. Any exception is reported through ProcessException, and the
 * method then returns null.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
	internal partial class HostedImageryUtils
	{
		internal static async Task<dynamic> CreateRasterTypePropsAsync(string name = null)
		{
			try
			{
				dynamic props = new ObservableDynamicObject();
				// A null name falls back to the raster dataset type.
				props.RasterTypeName = name ?? RTNameRasterDataset;
				name = props.RasterTypeName;
				// A tiled imagery layer is queried with raster dataset properties, but
				// props.RasterTypeName keeps the tiled name.
				if (name == RTNameTiledImageryLayer)
					name = RTNameRasterDataset;

				var allProps = await DataSourcesRasterModule.QueryRasterTypeProperties(name);
				props.AllProps = allProps;

				var isScientific = false;
				var isSatellite = false;
				var isNITF = false;
				// The checks are exclusive and ordered: satellite is tested only when the type is
				// not NITF, and scientific only when it is neither, so a NITF type always gets
				// SourceType "Generic".
				isNITF = IsNITF(name);
				if (!isNITF)
					isSatellite = IsSatellite(name);
				if (!(isSatellite || isNITF))
					isScientific = IsScientific(name);

				props.SourceType = isScientific ? "Scientific" : "Generic";
				props.ProductType = GetDefaultProductType(allProps);
				props.ResamplingType = RasterResamplingType.BilinearInterpolation;
				props.CompressionType = "LERC";
				props.LERCMaxError = 0.0;
				props.CompressionQuality = 80;
				props.ProcessingTemplate = GetDefaultItemProcessingTemplate(allProps);
				props.ApplyDefaultStretchToEachItem = true;
				props.BuildOverviews = true;
				// Footprints are built by default only for satellite types.
				props.BuildFootprints = isSatellite;
				props.DefineNoData = false;
				props.NoDataValue = 0.0;

				props.VFMagUVarName = string.Empty;
				props.VFDirVVarName = string.Empty;

				// Orthorectification support needs both a satellite or NITF type and support
				// reported by the queried properties.
				props.SupportsOrthorectification = (isSatellite || isNITF) && SupportsOrthorectification(allProps);
				var orthoDefaults = GetOrthorectificationProps(allProps);
				props.OrthoElevSourceType = orthoDefaults.elevSourceType;
				props.OrthoConstZ = orthoDefaults.constantZ;
				props.OrthoElevSource = orthoDefaults.elevSource;
				props.OrthoZFactor = orthoDefaults.zFactor;
				props.OrthoZOffset = orthoDefaults.zOffset;
				props.OrthoGeoid = orthoDefaults.geoidCorrection;

				props.SupportsPansharpening = SupportsPansharpening(allProps, props.ProcessingTemplate);
				var pansharpeningDefaults = GetPansharpeningProps(allProps);
				props.PansharpenType = pansharpeningDefaults.panshrpType;
				props.PSSharpenFilterType = pansharpeningDefaults.sharpenFilterType;
				props.PSBandWeights = pansharpeningDefaults.bandWeights;

				props.BuildFPMinDataValue = 1.0;
				props.BuildFPMaxDataValue = (double?)null;
				props.BuildFPApproxNumVertices = 20;
				props.BuildFPShrinkDistance = 500.0;

				props.OutputSpatialRef = (SpatialReference)null;
				props.HasRATOrColormap = false;
				props.RATOrColormapFile = string.Empty;
				props.RATOrColormapRFTJoStr = string.Empty;
				props.HasAcquisitionDate = false;
				props.AcquisitionDate = (DateTime?)null;
				props.HasMeasureAndUnit = false;
				props.MeasurementType = 0;
				props.MeasurementUnit = "Feet";
				props.HasCustomBandMapping = false;
				props.CustomBandMapping = GetDefaultCustomBandMapping();
				// Non-satellite types get a null default band mapping.
				props.DefaultBandMapping = isSatellite ? GetDefaultBandMapping(allProps) : null;
				props.ParallelProcessingFactor = "80%";

				return props;
			}
			catch (Exception ex)
			{
				DataSourcesRasterUtils.ProcessException("HostedImageryUtils", "CreateRasterTypePropsAsync", ex, "");
			}
			// Reached only after an exception, so callers must handle a null result.
			return null;
		}
	}
}
