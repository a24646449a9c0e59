/*
 * Creates, re-points and removes a suitability map raster layer inside each of a set of
 * suitability model group layers, plus helpers for task availability and a test layout.
 * AddSuitabilityMapLayers builds one layer per group from a serialized data connection and records
 * the first one in SuitabilityParameters. UpdateSuitabilityMapLayers uses that recorded layer
 * directly for the first group and uses its name to find the matching layer in every other group.
 * RemoveSuitabilityMapLayer clears the recorded layer, so Add must run again before Update.
 */
using ArcGIS.Desktop.Layouts;
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SAModelsUtil
    {
        #region CONTINUOUS MODEL
        private bool IsGenerateRasterAvailable()
        {
            return GeoprocessingModule.SAService.CheckTaskAvailability("GenerateRaster");
        }
        #endregion

        #region PHYSICAL MODEL
        private bool IsLocateRegionsAvailable()
        {
            return GeoprocessingModule.SAService.CheckTaskAvailability("LocateRegions");
        }

        /// <summary>
        /// Builds an 8.5 by 11 inch layout named "Test Layout".
        /// </summary>
        private ArcGIS.Desktop.Layouts.Layout CreateTestLayout()
        {
            var lyt = ArcGIS.Desktop.Layouts.LayoutFactory.Instance.CreateLayout(8.5, 11, ArcGIS.Core.Geometry.LinearUnit.Inches, true, 0.5);
            lyt.SetName("Test Layout");
            return lyt;
        }
        #endregion
        #region VISUAL MODEL
        internal async Task AddSuitabilityMapLayers(GroupLayer[] suitModels, string smapConnect, CIMRasterColorizer cimSRC, SuitabilityParameters sp)
        {
            // The connection XML is deserialized once, and the same creation parameters serve
            // every group.
            var dConnect = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMDataConnection>(smapConnect, false);
            var layerParams = new LayerCreationParams(dConnect);
            layerParams.Name = sp.SuitabilityMapLayerName;

            for (int ndx1 = 0; ndx1 < suitModels.Count(); ndx1++)
            {
                // A null result is skipped, so that group gets no colorizer.
                var newLayer = LayerFactory.Instance.CreateLayer<Layer>(layerParams, suitModels[ndx1]);
                if (newLayer != null)
                {
                    await SetRasterColorizerForLayer(newLayer, cimSRC);
                    // Only the layer in the first group is stored, together with its URI.
                    if (ndx1 == 0)
                    {
                        sp.SuitabilityMapLayer = newLayer;
                        sp.SuitabilityMapLayerURI = newLayer.URI;
                    }
                }
                newLayer = null;
            }
        }

        private async Task UpdateSuitabilityMapLayers(GroupLayer[] suitModels, string smapConnect, CIMRasterColorizer cimSRC, SuitabilityParameters sp)
        {
            // Requires sp.SuitabilityMapLayer to be set, since the first group uses it and the
            // other groups match on its name.
            var dConnect = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMDataConnection>(smapConnect, false);

            for (int ndx1 = 0; ndx1 < suitModels.Count(); ndx1++)
            {
                if (ndx1 == 0)
                {
                    await SetRasterDataConnectionForLayer(sp.SuitabilityMapLayer, dConnect);
                    await SetRasterColorizerForLayer(sp.SuitabilityMapLayer, cimSRC);
                }
                else
                {
                    // A group with no layer of that name is left unchanged.
                    var suitmapLayer = suitModels[ndx1].Layers.FirstOrDefault(x => x.Name == sp.SuitabilityMapLayer.Name);
                    if (suitmapLayer != null)
                    {
                        await SetRasterDataConnectionForLayer(suitmapLayer, dConnect);
                        await SetRasterColorizerForLayer(suitmapLayer, cimSRC);
                    }
                    suitmapLayer = null;
                }
            }
        }

        #endregion

        #region sdv ANALYSIS
        private void RemoveSuitabilityMapLayer(SuitabilityDockPaneViewModel sdvm, GroupLayer suitLayer, SuitabilityParameters sp)
        {
            // IgnoreRemove is true only while RemoveLayer runs.
            sdvm.IgnoreRemove = true;
            suitLayer.RemoveLayer(sp.SuitabilityMapLayer);
            sdvm.IgnoreRemove = false;
            sp.SuitabilityMapLayer = null;
            sp.SuitabilityMapDataXML = string.Empty;
        }
        #endregion
    }
}
