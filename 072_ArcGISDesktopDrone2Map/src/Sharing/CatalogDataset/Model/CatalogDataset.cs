#pragma warning disable 1591

using ArcGIS.Core.Data;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;
using System;
using System.IO;
using System.Runtime;
using System.Threading.Tasks;
using System.Xml;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    //use this model for recuring operations
    internal partial class CatalogDataset : ICatalogDataset
    {
        public ICatalogDatasetItemInterop[] CatalogItems
        {
            get;
            private set;
        }

        public string CatalogPath
        {
            get;
            set;
        } = null;

        /// <summary>
        /// Catalog dataset gdb path
        /// </summary>
        public string GDBPath
        {
            get
            {
                // CatalogPath is the feature class path, so its parent directory is the
                // geodatabase, e.g. "C:\data\cat.gdb\Catalog" gives "C:\data\cat.gdb".
                return Path.GetDirectoryName(CatalogPath);
            }
        }

        /// <summary>
        /// Name of catalog dataset feature class
        /// </summary>
        public string Name
        {
            get
            {
                return Path.GetFileName(CatalogPath);
            }
        }

        /// <summary>
        /// True once initialization of the catalog dataset has completed
        /// </summary>
        public bool IsInitialized
        {
            get;
            private set;
        } = false;

        /// <summary>
        /// Describes the type of catalog dataset (e.g. private shaing, shared sharing etc...)
        /// </summary>
        public CatalogDatasetTypeEnum CatalogType
        {
            get
            {
                // A missing or unrecognized CatalogType element makes the catalog Local.
                var type = GetMetadata("CatalogType");
                if (Enum.TryParse<CatalogDatasetTypeEnum>(type, out CatalogDatasetTypeEnum typeEnum))
                    return typeEnum;
                return CatalogDatasetTypeEnum.Local;
            }
        }

        /// <summary>
        /// File share folder for hosting services and data (i.e. deployment arena for data)
        /// </summary>
        public string SharedStorageFolder
        {
            get
            {
                // Reads the cached metadata string, so it reflects the last load or save and not
                // later outside edits.
                return GetMetadata("SharedStorage");
            }
        }

        /// <summary>
        /// True if SharedStorageFolder has a value and false if it doesn't
        /// </summary>
        public bool IsSharedStorageEnabled
        {
            get
            {
                return !String.IsNullOrEmpty(SharedStorageFolder);
            }
        }

        private IMetadata Metadata
        {
            get;
            set;
        } = null;

        private string MetadataStr
        {
            get;
            set;
        } = null;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="catalogPath"></param>
        public CatalogDataset(string catalogPath)
        {
            this.CatalogPath = catalogPath;
        }

        //Initialize the catalog dataset to an available data state
        internal async Task InitializeAsync()
        {
            try
            {
                await QueuedTask.Run(() =>
                {
                    // The metadata item has to be created on the queued thread, which the Pro SDK
                    // requires for this call.
                    Metadata = ItemFactory.Instance.Create(CatalogPath, ItemFactory.ItemType.PathItem);
                    MetadataStr = Metadata?.GetXml();
                });

                await BackgroundTask.Run(TaskPriority.high, () =>
                {
                    // If the metadata step throws, this step is skipped, CatalogItems stays unset,
                    // and the error is only logged.
                    CatalogItems = Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetCatalogDatasetFeatures(GDBPath, Name);
                }, BackgroundProgressor.None);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, this, nameof(InitializeAsync));
            }
            finally
            {
                // Set even when loading failed, so IsInitialized means the attempt finished, not
                // that it worked.
                IsInitialized = true;
            }
        }

        //Reload the features of the catalog dataset
        internal void RefreshCatalogItems()
        {
            // Runs the native query on the caller's thread, unlike InitializeAsync.
            CatalogItems = Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetCatalogDatasetFeatures(GDBPath, Name);
        }

        /// <summary>
        /// Saves the shared storage folder to the catalog dataset metadata, or removes it when empty
        /// </summary>
        /// <returns>false if the catalog dataset or its metadata is not available</returns>
        internal async Task<bool> SetSharedStorageFolderAsync(string sharedStoragePath)
        {
            if (String.IsNullOrEmpty(CatalogPath))
                return false;

            // An empty path clears the setting by removing the element rather than storing an
            // empty value.
            if (String.IsNullOrEmpty(sharedStoragePath))
            {
                //Delete the SharedStorage element
                return await ClearMetadataAsync("SharedStorage");
            }

            //Save the element to the metadata
            return await SetMetadataAsync("SharedStorage", sharedStoragePath);
        }

        internal async Task<bool> SetCatalogTypeAsync(CatalogDatasetTypeEnum catalogType)
        {
            if (String.IsNullOrEmpty(CatalogPath))
                return false;

            return await SetMetadataAsync("CatalogType", catalogType.ToString());
        }

        // Get any element of the document that has been saved to the metadata
        private string GetMetadata(string elementName)
        {
            try
            {
                if (String.IsNullOrEmpty(CatalogPath))
                    return String.Empty;

                if (string.IsNullOrEmpty(elementName))
                    return string.Empty;

                if (String.IsNullOrEmpty(MetadataStr))
                    return String.Empty;

                XmlDocument metadataXml = new XmlDocument();
                metadataXml.LoadXml(MetadataStr);
                // Only elements directly under /metadata/Esri are read; an element anywhere else
                // returns an empty string.
                XmlNode xNode = metadataXml.SelectSingleNode($"/metadata/Esri/{elementName}");
                if (xNode != null)
                    return xNode.InnerText;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, this, nameof(GetMetadata));
            }

            return String.Empty;
        }

        // Set any element to in the document that will be saved to the metadata
        private async Task<bool> SetMetadataAsync(string elementName, string elementValue)
        {
            // Empty or whitespace values are rejected here, which is why clearing uses
            // ClearMetadataAsync.
            if (String.IsNullOrWhiteSpace(elementName) || String.IsNullOrWhiteSpace(elementValue))
                return false;

            // Only metadata that already loaded can be updated; this returns false before
            // InitializeAsync has loaded it.
            if (Metadata == null || String.IsNullOrEmpty(MetadataStr))
                return false;

            try
            {
                // Have to add the element to the metadata file. The XML saved in the metadata file will dictate the
                // output directory for the SAPackager Tool.
                XmlDocument metadataXml = new XmlDocument();
                metadataXml.LoadXml(MetadataStr);

                XmlNode esriNode = metadataXml.SelectSingleNode("/metadata/Esri");
                // If the document has no Esri element, nothing is added, yet the unchanged XML is
                // still written back.
                if (esriNode != null)
                {
                    //Either update the element or create it
                    XmlNode xNode = esriNode.SelectSingleNode($"/metadata/Esri/{elementName}");
                    if (xNode != null)
                    {
                        xNode.InnerText = elementValue;
                    }
                    else
                    {
                        xNode = metadataXml.CreateNode(XmlNodeType.Element, elementName, "");
                        if (xNode != null)
                        {
                            xNode.InnerText = elementValue;
                            esriNode.AppendChild(xNode);
                        }
                    }
                }

                using (var stringWriter = new StringWriter())
                {
                    metadataXml.Save(stringWriter);

                    // The cached string is updated only after the item is saved, so it keeps
                    // matching the stored metadata if the save fails.
                    await QueuedTask.Run(() =>
                    {
                        Metadata.SetXml(stringWriter.ToString());
                    });
                    MetadataStr = stringWriter.ToString();
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, this, nameof(SetMetadataAsync));
                return false;
            }
            // Returns false from the guards above or when an exception was caught and logged.
            return true;
        }

        private async Task<bool> ClearMetadataAsync(string elementName)
        {

            if (String.IsNullOrEmpty(CatalogPath))
                return false;

            if (string.IsNullOrEmpty(elementName))
                return false;

            if (Metadata == null || String.IsNullOrEmpty(MetadataStr))
                return false;

            try
            {
                XmlDocument metadataXml = new XmlDocument();
                metadataXml.LoadXml(MetadataStr);

                XmlNode xNode = metadataXml.SelectSingleNode($"/metadata/Esri/{elementName}");
                if (xNode != null)
                {
                    // Delete the element
                    xNode.ParentNode.RemoveChild(xNode);
                }

                using (var stringWriter = new StringWriter())
                {
                    metadataXml.Save(stringWriter);

                    // Here the item is saved first and the cache is updated after, as in
                    // SetMetadataAsync.
                    await QueuedTask.Run(() =>
                    {
                        Metadata.SetXml(stringWriter.ToString());
                    });
                    MetadataStr = stringWriter.ToString();
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, this, nameof(ClearMetadataAsync));
                return false;
            }
            // Also true when the element was not there to remove.
            return true;

        }
    }
}
