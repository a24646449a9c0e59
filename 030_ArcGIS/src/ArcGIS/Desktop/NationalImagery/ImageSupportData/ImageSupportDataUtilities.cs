/*
 * Builds the XML text of a layer definition's data connection for use as image support data input.
 * Null input and definitions that are neither raster nor NITF layers give the empty string. For
 * mosaic sub-layers and image service layers, one connection field is briefly overwritten with a
 * marker holding a placeholder, the connection is serialized inside QueuedTask.Run and the field
 * is restored. The placeholder in the resulting XML is then replaced with the mosaic rule's locked
 * raster ID. Other definitions serialize their data connection unchanged.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.NationalImagery.LocalResources;

namespace ArcGIS.Desktop.NationalImagery.ImageSupportData
{
    internal class ImageSupportDataUtilities
    {
        internal static async Task<string> GetDataConnectionXmlFromLayer(CIMBaseLayer layerDef)
        {
            string dataConnectionXml = "";
            if (layerDef == null)
            {
                return dataConnectionXml;
            }

            var rasterLayerDef = layerDef as CIMRasterLayer;
            var nitfLayerDef = layerDef as CIMNitfLayer;

            if (rasterLayerDef == null && nitfLayerDef == null)
            {
                return dataConnectionXml;
            }

            // This test comes first in the else-if chain, so a mosaic sub-layer takes this path
            // instead of the plain raster or NITF serialization below.
            if (layerDef is CIMImageMosaicSubLayer mosaicSubLayerDef)
            {
                // Serialize with a placeholder for the raster OID, then restore the original value
                dataConnectionXml = (await QueuedTask.Run(() =>
                {
                    var dataConnectionDef = mosaicSubLayerDef?.DataConnection as CIMStandardDataConnection;
                    var lastWorkspaceFactoryCLSID = dataConnectionDef.CustomWorkspaceFactoryCLSID;

                    try
                    {
                        dataConnectionDef.CustomWorkspaceFactoryCLSID = "MDItem.OID=${R.OID}$";
                        return XmlUtil.SerializeCartoXObject(dataConnectionDef);
                    }
                    finally
                    {
                        // Restoring in finally leaves the layer definition's field as it was even
                        // when serialization throws.
                        dataConnectionDef.CustomWorkspaceFactoryCLSID = lastWorkspaceFactoryCLSID;
                    }
                })).Replace("${R.OID}$", mosaicSubLayerDef.MosaicRule.LockRasterID);
            }
            else if (rasterLayerDef is CIMImageServiceLayer imageServiceLayerDef)
            {
                // Serialize with a placeholder for the raster OID, then restore the original value
                dataConnectionXml = (await QueuedTask.Run(() =>
                {
                    var dataConnectionDef = imageServiceLayerDef?.DataConnection as CIMAGSServiceConnection;
                    var lastDescription = dataConnectionDef.Description;

                    try
                    {
                        dataConnectionDef.Description = "MDItem.OID=${R.OID}$";
                        return XmlUtil.SerializeCartoXObject(dataConnectionDef);
                    }
                    finally
                    {
                        // Same restore rule as the mosaic branch, applied here to the Description
                        // field.
                        dataConnectionDef.Description = lastDescription;
                    }
                })).Replace("${R.OID}$", imageServiceLayerDef.MosaicRule.LockRasterID);
            }
            else if (nitfLayerDef != null)
            {
                // A NITF definition takes this branch even when it is also a raster layer
                // definition.
                dataConnectionXml = await Util.SerializeCIMObjectAsync(nitfLayerDef.DataConnection);
            }
            else if (rasterLayerDef != null)
            {
                dataConnectionXml = await Util.SerializeCIMObjectAsync(rasterLayerDef.DataConnection);
            }

            return dataConnectionXml;
        }
    }
}
