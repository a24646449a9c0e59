using System.ComponentModel;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// How to display types in the Ffp Preview Filter
  /// </summary>
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum FilteredFindPathsPreviewDisplayOptionType
  {
    #region Vaues
    /// <summary>
    /// Display types by display name
    /// </summary>
    [LocalizedCaption(Token = "Ffp_DisplayOptionDisplayName")] DisplayName = 0,
    /// <summary>
    /// Display types by type name
    /// </summary>
    [LocalizedCaption(Token = "Ffp_DisplayOptionTypeName")] TypeName = 1,
    /// <summary>
    /// Display types by Display Name and  type name
    /// </summary>
    [LocalizedCaption(Token = "Ffp_DisplayOptionDisplayAndTypeName")] DisplayAndTypeName = 2
    #endregion
  }
}
