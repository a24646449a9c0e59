using System.Linq;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Public facing metadata item interface
    /// </summary>
    public interface IMetadata
    {
        /// <summary>
        /// Ask if metadata can be edited
        /// </summary>
        /// <returns>True if can edit</returns>
        bool CanEdit();
        /// <summary>
        /// Get the xml thats associated with the item
        /// </summary>
        /// <returns>The meatadata</returns>
        string GetXml();
        /// <summary>
        /// Sets the metadata
        /// </summary>
        /// <param name="xml">The actual xml</param>
        void SetXml(string xml);
        /// <summary>
        /// Synchronize the metadata
        /// </summary>
        string Synchronize();
        /// <summary>
        /// Copies the metadata from another item
        /// </summary>
        /// <param name="sourceItem">The source item</param>
        void CopyMetadataFromItem(Item sourceItem);
        /// <summary>
        /// Imports the specified metadata into this item
        /// </summary>
        /// <param name="catalogPathOrMDUri">The source uri or catalog path</param>
        /// <param name="importType">What to import</param>
        void ImportMetadata(string catalogPathOrMDUri, MDImportExportOption importType);
        /// <summary>
        /// Imports the specified metadata into this item
        /// </summary>
        /// <param name="catalogPathOrMDUri">The source uri or catalog path</param>
        /// <param name="importType">What to import</param>
        /// <param name="styleSheetPath">The style sheet to use</param>
        void ImportMetadata(string catalogPathOrMDUri, MDImportExportOption importType, string styleSheetPath);
        /// <summary>
        /// Exports the metadata from this item to the output file
        /// </summary>
        /// <param name="outputFilePath">The directory to export it to</param>
        /// <param name="exportType">What to export</param>
        /// <param name="removalOption">What to remove from the item after export</param>
        void ExportMetadata(string outputFilePath, MDImportExportOption exportType, MDExportRemovalOption removalOption);
        /// <summary>
        /// Exports the metadata using the specified stylesheet
        /// </summary>
        /// <param name="outputFilePath">The directory to export it to</param>
        /// <param name="exportType">What to export</param>
        /// <param name="removalOption">What to remove from the item after export</param>
        /// <param name="styleSheetPath">The stylesheet to apply</param>
        void ExportMetadata(string outputFilePath, MDImportExportOption exportType, MDExportRemovalOption removalOption, string styleSheetPath);
        /// <summary>
        /// Save the metadata as XML
        /// </summary>
        /// <param name="outputFilePath">Where to save the XML</param>
        /// <param name="outputType">The type of XML to save</param>
        void SaveMetadataAsXML(string outputFilePath, MDSaveAsXMLOption outputType);
        /// <summary>
        /// Save the metadata as HTML
        /// </summary>
        /// <param name="outputFilePath">Where to save the HTML</param>
        /// <param name="outputType">The type of HTML to save</param>
        void SaveMetadataAsHTML(string outputFilePath, MDSaveAsHTMLOption outputType);
        /// <summary>
        /// Save the metadata using a custom XSLT
        /// </summary>
        /// <param name="customXSLTFilePath">The XSL file to use for transformation</param>
        /// <param name="outputFilePath">Where to save the transformed output file</param>
        void SaveMetadataAsUsingCustomXSLT(string customXSLTFilePath, string outputFilePath);
        /// <summary>
        /// Upgrade the metadata of this item
        /// </summary>
        /// <param name="upgradeOption">The type of upgrade to perform</param>
        void UpgradeMetadata(MDUpgradeOption upgradeOption);
        /// <summary>
        /// Delete content from this item
        /// </summary>
        /// <param name="deleteOption">What to delete</param>
        void DeleteMetadataContent(MDDeleteContentOption deleteOption);
    }
}
