/*
 * Builds the data connection XML for a layer definition, so that image support data can be
 * requested for it. Null layers, and layers that are neither raster nor NITF, give an empty
 * string. Mosaic sub-layers and image service layers are serialized on the queued task with a
 * placeholder temporarily written into one connection field. That placeholder is then replaced by
 * the mosaic rule's LockRasterID. Other raster layers and NITF layers have their data connection
 * serialized as it is.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System.Threading.Tasks;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
  internal class ImageSupportDataUtilities
  {
    internal static async Task<string> GetDataConnectionXmlFromLayer(CIMBaseLayer layerDef)
    {
      string dataConnectionXml = "";
      if (layerDef == null)
        return dataConnectionXml;

      var layer = layerDef as CIMRasterLayer;
      var nitfLayer = layerDef as CIMNitfLayer;
      if (layer == null && nitfLayer == null)
        return dataConnectionXml;

      // The mosaic sub-layer case is checked first. The same object is later cast to
      // CIMImageServiceLayer, so the image service branch would otherwise handle it through the
      // Description field instead.
      var mosaicSubLayerDef = layer as CIMImageMosaicSubLayer;
      if (mosaicSubLayerDef != null)
      {
        dataConnectionXml = (await QueuedTask.Run(() =>
        {
          var connection = ((CIMRasterLayer)mosaicSubLayerDef).DataConnection as CIMStandardDataConnection;
          var origClsId = connection.CustomWorkspaceFactoryCLSID;
          try
          {
            // The placeholder is written into the live connection only for the length of the
            // serialization. The finally block restores the original value even if serialization
            // throws, so the layer definition is never left changed.
            connection.CustomWorkspaceFactoryCLSID = @"MDItem.OID=${R.OID}$";
            return XmlUtil.SerializeCartoXObject(connection);
          }
          finally
          {
            connection.CustomWorkspaceFactoryCLSID = origClsId;
          }
        }))
        .Replace("${R.OID}$", ((CIMImageServiceLayer)mosaicSubLayerDef).MosaicRule.LockRasterID);
      }
      else
      {
        // Image service layers carry the placeholder in the service connection's Description.
        // After serialization it is replaced with the mosaic rule's LockRasterID.
        var imageServiceLayerDef = layer as CIMImageServiceLayer;
        if (imageServiceLayerDef != null)
        {
          dataConnectionXml = (await QueuedTask.Run(() =>
          {
            var connection = ((CIMRasterLayer)imageServiceLayerDef).DataConnection as CIMAGSServiceConnection;
            var origValue = ((CIMServiceConnection)connection).Description;
            try
            {
              ((CIMServiceConnection)connection).Description = @"MDItem.OID=${R.OID}$";
              return XmlUtil.SerializeCartoXObject(connection);
            }
            finally
            {
              ((CIMServiceConnection)connection).Description = origValue;
            }
          }))
          .Replace("${R.OID}$", imageServiceLayerDef.MosaicRule.LockRasterID);
        }
        else if (nitfLayer != null)
        {
          dataConnectionXml = await Util.SerializeCIMObjectAsync((object)nitfLayer.DataConnection);
        }
        else if (layer != null)
          dataConnectionXml = await Util.SerializeCIMObjectAsync((object)layer.DataConnection);
      }
      return dataConnectionXml;
    }
  }
}
