using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Specifies the import/export option field.
  /// </summary>
  /// <remarks>In prior releases, these options were called style engines.</remarks>
  public enum MDImportExportOption
  {
    /// <summary>No metadata translation will be done.</summary>
    esriMetadataStyleNone,
    /// <summary>The current metadata will be passed without any translation.</summary>
    esriCurrentMetadataStyle,
    /// <summary>The ESRI ISO 19139 metadata profile.</summary>
    esriEsriIso,
    /// <summary>The FGDC CSDGM.</summary>
    esriFgdcCsdgm,
    /// <summary>The ISO 19139 GML 3.2.</summary>
    esriIso19139Gml32,
    /// <summary>The ISO 19139.</summary>
    esriIso19139,
    /// <summary>The ISO 19139 unknown.</summary>
    esriIso19139Unknown,
    /// <summary>The custom stylesheet</summary>
    esriCustomizedStyleSheet,
    /// <summary>The ISO 19115-3.</summary>
    esriIso19115_3,
    /// <summary>The DublinCorePlus</summary>
    esriDublinCorePlus
  }

  /// <summary>
  /// Specifies the exported metadata structure.
  /// </summary>
  public enum MDExportRemovalOption
  {
    /// <summary>Exports the exact copy and removes no sensitive information.</summary>
    esriExportExactCopy,
    /// <summary>Exports the exact copy and removes any path names pointing to a specific machine or local network. Local relative path names will be exported.</summary>
    esriExportRemoveMachineNames,
    /// <summary>Exports the exact copy and removes any path names, IP addresses or containing email addresses.</summary>
    esriExportRemoveAllSensitive
  }

  /// <summary>
  /// Specifies the HTML view used in the translation.
  /// </summary>
  public enum MDSaveAsHTMLOption
  {
    /// <summary>The CURRENT_METADATA_STANDARD currently used in the metadata file.</summary>
    esriCurrentMetadataStyle,
    /// <summary>The ARCGIS_BRIEF template is used to generate an HTML object containing the brief metadata items. This template is a read-only view of typical metadata search result contents.</summary>
    esriArcGISBrief,
    /// <summary>The ARCGIS_FULL template is used to generate an HTML object containing all of the metadata items in a verbose form. This template is a read-only view of the metadata.</summary>
    esriArcGISFull
  }

  /// <summary>
  /// Specifies the XML view used in the translation.
  /// </summary>
  public enum MDSaveAsXMLOption
  {
    /// <summary>The EXACT_COPY template generates the metadata as an exact copy of the input metadata file.</summary>
    esriExactCopy,
    /// <summary>The local machine path is removed from any links in the destination metadata file.</summary>
    esriRemoveMachineNames,
    /// <summary>Both sensitive path names and email addresses are removed from links in the destination metadata file.</summary>
    esriRemoveAllSensitive,
    /// <summary>Any custom stylesheet mappings used are applied in the same manner in which they are mapped to the published supporting file. Translation mappings to supporting files that are included in ArcGIS will be identical to the published supporting file (subject to recompilation at each release). Translation mappings to user custom transforms will use the stylesheet provided in the translator setup folder as the template.</summary>
    esriMetadataTemplate
  }

  /// <summary>
  /// Specifies the different ways to upgrade FGDC or pre-ISO metadata to the ESRI ISO 19139 style.
  /// </summary>
  /// <remarks>
  /// In determining whether an upgrade to ESRI ISO metadata is appropriate, it is strongly encouraged that you first consider whether fully complete thesaurus keywords are available. It is imperative that the upgraded metadata conform to community-adopted topic categories or that a suitable translation be identified.
  /// </remarks>
  public enum MDUpgradeOption
  {
    /// <summary>
    /// This option upgrades the metadata to the ESRI ISO19139-compliant metadata format while retaining all elements from the original document.
    /// </summary>
    esriUpgradeEsriIso,
    /// <summary>
    /// This option upgrades the metadata to FGDC CSGDM only. This option exists for those who want to work with high resolution metadata in FGDC format and are not interested in maintaining a fully compliant ISO format document.
    /// </summary>
    esriUpgradeFgdcCsdgm
  }

  /// <summary>
  /// Specifies the delete options available.
  /// </summary>
  public enum MDDeleteContentOption
  {
    /// <summary>Delete the enclosed files</summary>
    esriMDDeleteEnclosedFiles,
    /// <summary>Delete the Geoprocessing history</summary>
    esriMDDeleteGPHistory,
    /// <summary>Delete the thumbnail</summary>
    esriMDDeleteThumbnail
  }
}
