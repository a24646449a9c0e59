/*
 * Property roles numbered in declared order: Unspecified 0, Regular 1, document roles 2 to 9 and
 * provenance roles 10 to 16.
 */
namespace ArcGIS.Core.Data.Knowledge {
  public enum KnowledgeGraphPropertyRole {
    Unspecified,
    Regular,
    // Document properties
    Document_Name,
    Document_Title,
    Document_Url,
    Document_Text,
    Document_Keywords,
    Document_ContentType,
    Document_Metadata,
    Document_FileExtension,
    // Provenance properties
    Provenance_InstanceId,
    Provenance_SourceType,
    Provenance_SourceName,
    Provenance_Source,
    Provenance_Comment,
    Provenance_TypeName,
    Provenance_PropertyName
  };
}
