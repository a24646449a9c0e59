/*
 * Defines two enums whose members carry localized-caption tokens, so LocalizedEnumTypeConverter
 * can show translated names for property data types and node alignment choices.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The explicit values, Integer as 0 through Object as 4, keep stored numbers stable if members
  /// are reordered.
  /// </summary>
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum PropertySettingDataType
  {
    [LocalizedCaption(Token = "DataModel_DataTypeInteger")]
    Integer = 0,
    [LocalizedCaption(Token = "DataModel_DataTypeLong")]
    Long = 1,
    [LocalizedCaption(Token = "DataModel_DataTypeBool")]
    Bool = 2,
    [LocalizedCaption(Token = "DataModel_DataTypeString")]
    String = 3,
    [LocalizedCaption(Token = "DataModel_DataTypeObject")]
    Object = 4
  }
}

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  /// <summary>
  /// Values 0 to 5 cover four edge alignments plus two centring ones, each shown through its own
  /// caption token.
  /// </summary>
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum NodeAlignment
  {
    [LocalizedCaption(Token = "DataModel_NodeAlignmentLeft")]
    Left = 0,
    [LocalizedCaption(Token = "DataModel_NodeAlignmentTop")]
    Top = 1,
    [LocalizedCaption(Token = "DataModel_NodeAlignmentRight")]
    Right = 2,
    [LocalizedCaption(Token = "DataModel_NodeAlignmentBottom")]
    Bottom = 3,
    [LocalizedCaption(Token = "DataModel_NodeAlignmentCenter")]
    Center = 4,
    [LocalizedCaption(Token = "DataModel_NodeAlignmentMiddle")]
    Middle = 5
  }
}
