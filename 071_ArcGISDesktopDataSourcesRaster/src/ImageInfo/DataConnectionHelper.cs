/*
 * Turns a raster layer's data connection into an XML string, or returns an empty string when the
 * layer has no editable definition or that definition is not a CIMRasterLayer. For a mosaic
 * sublayer, the connection's CustomWorkspaceFactoryCLSID is briefly replaced with a value holding
 * the token "${R.OID}$". The connection is then serialized on a QueuedTask and the old value is
 * restored. Finally, the token in the XML is replaced with the mosaic rule's LockRasterID. Other
 * layers are serialized as they are.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Raster;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  class DataConnectionHelper
  {
    internal static async Task<String> GetSerializedXml(Layer layer)
    {
      var layerPropertiesManager = new LayerPropertiesManager(new List<Layer> { (Layer)layer });
      await layerPropertiesManager.InitializeAsync(false);
      var rasterLayerDef = layerPropertiesManager.GetLayerDefinitionToModify(layer);
      if (rasterLayerDef == null)
        return "";
      CIMRasterLayer cimRasterLayer = rasterLayerDef as CIMRasterLayer;
      if (cimRasterLayer == null)
        return "";
      String dataConnection = "";
      if (cimRasterLayer is CIMImageMosaicSubLayer mosaicSubLayerDef)
      {
        // The Replace runs on the returned XML, so the empty string from a failed serialization
        // stays empty.
        dataConnection = (await QueuedTask.Run(() =>
        {
          var dconn = ((CIMRasterLayer)mosaicSubLayerDef).DataConnection as CIMStandardDataConnection;

          var tempCustomWorkspaceFactoryCLSID = dconn.CustomWorkspaceFactoryCLSID;
          dconn.CustomWorkspaceFactoryCLSID = "MDItem.OID=${R.OID}$";
          try
          {
            return XmlUtil.SerializeCartoXObject(dconn);
          }
          catch
          {
            return "";
          }
          finally
          {
            // The finally block restores the field even when serialization throws, so the layer
            // definition is not left holding the token.
            dconn.CustomWorkspaceFactoryCLSID = tempCustomWorkspaceFactoryCLSID;
          }
        })).Replace("${R.OID}$", ((CIMImageServiceLayer)mosaicSubLayerDef).MosaicRule.LockRasterID);
      }
      else
      {
        dataConnection = await Util.SerializeCIMObjectAsync(cimRasterLayer.DataConnection);
      }
      return dataConnection;

    }
  }
}
