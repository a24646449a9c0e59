/*
 * Saves edited raster type processing settings: when the page reports changes, each setting on
 * Properties is copied onto the held _rasterTypeProps object, and the base page commit then runs
 * either way.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery.RasterType
{
    internal partial class ProcessingPropertiesPageViewModel : ArcGIS.Desktop.Framework.Contracts.Page
    {
        protected override Task CommitAsync()
        {
            // Guarding on IsModified leaves _rasterTypeProps untouched when nothing was edited.
            if (IsModified)
            {
                // Each line is a plain property copy with no validation or conversion, so a
                // setting added to Properties must also be copied here or its edits are lost on
                // commit.
                _rasterTypeProps.ProcessingTemplate = Properties.ProcessingTemplate;
                _rasterTypeProps.ApplyDefaultStretchToEachItem = Properties.ApplyDefaultStretchToEachItem;
                _rasterTypeProps.BuildOverviews = Properties.BuildOverviews;
                _rasterTypeProps.BuildFootprints = Properties.BuildFootprints;
                _rasterTypeProps.DefineNoData = Properties.DefineNoData;
                _rasterTypeProps.NoDataValue = Properties.NoDataValue;
                _rasterTypeProps.VFMagUVarName = Properties.VFMagUVarName;
                _rasterTypeProps.VFDirVVarName = Properties.VFDirVVarName;
                _rasterTypeProps.SupportsOrthorectification = Properties.SupportsOrthorectification;
                // Orthorectification values are copied whatever SupportsOrthorectification holds,
                // so they are stored even when that flag is false.
                _rasterTypeProps.OrthoElevSourceType = Properties.OrthoElevSourceType;
                _rasterTypeProps.OrthoConstZ = Properties.OrthoConstZ;
                _rasterTypeProps.OrthoElevSource = Properties.OrthoElevSource;
                _rasterTypeProps.OrthoZFactor = Properties.OrthoZFactor;
                _rasterTypeProps.OrthoZOffset = Properties.OrthoZOffset;
                _rasterTypeProps.OrthoGeoid = Properties.OrthoGeoid;
                // Pansharpening values are likewise copied regardless of SupportsPansharpening.
                _rasterTypeProps.SupportsPansharpening = Properties.SupportsPansharpening;
                _rasterTypeProps.PansharpenType = Properties.PansharpenType;
                _rasterTypeProps.PSSharpenFilterType = Properties.PSSharpenFilterType;
                _rasterTypeProps.PSBandWeights = Properties.PSBandWeights;
                // Footprint parameters are copied even when BuildFootprints is false.
                _rasterTypeProps.BuildFPMinDataValue = Properties.BuildFPMinDataValue;
                _rasterTypeProps.BuildFPMaxDataValue = Properties.BuildFPMaxDataValue;
                _rasterTypeProps.BuildFPApproxNumVertices = Properties.BuildFPApproxNumVertices;
                _rasterTypeProps.BuildFPShrinkDistance = Properties.BuildFPShrinkDistance;
            }
            // This sits outside the if, so the base commit runs whether or not anything was
            // copied.
            return base.CommitAsync();
        }
    }
}
