using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// How to filter in Ffp Preview Filter
  /// </summary>
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum FilteredFindPathsPreviewFilterType
  {
    #region Values
    /// <summary>
    /// No filter type chosen
    /// </summary>
    Undefined = 3145,
    /// <summary>
    /// Filter by entities only
    /// </summary>
    [LocalizedCaption(Token = "Ffp_PreviewFilterTypeByEntity")] ByEntity = 0,
    /// <summary>
    /// Filter by relationships only
    /// </summary>
    [LocalizedCaption(Token = "Ffp_PreviewFilterTypeByRelationship")] ByRelationship = 1,
    /// <summary>
    /// Filter by entities and relationships
    /// </summary>
    [LocalizedCaption(Token = "Ffp_PreviewFilterTypeByEntityAndRelationship")] ByEntityAndRelationship = 2
    #endregion
  }
}
