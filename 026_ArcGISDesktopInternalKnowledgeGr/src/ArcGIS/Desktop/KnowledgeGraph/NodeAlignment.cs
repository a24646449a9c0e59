/*
 * Node alignment choices converted through LocalizedEnumTypeConverter, each member tagged with a
 * LocalizedCaption token.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.KnowledgeGraph
{
  /// <summary>
  /// This attribute routes TypeDescriptor-based conversions, such as display in a property grid,
  /// through LocalizedEnumTypeConverter instead of the default enum converter.
  /// </summary>
  [TypeConverter(typeof(ArcGIS.Desktop.Internal.KnowledgeGraph.LocalizedEnumTypeConverter))]
  public enum NodeAlignment
  {
    /// <summary>
    /// Members take implicit values 0 to 5 in declaration order, so Left is the default.
    /// </summary>
    [ArcGIS.Desktop.Internal.KnowledgeGraph.LocalizedCaption(Token = "DataModel_NodeAlignmentLeft")]
    Left,
    [ArcGIS.Desktop.Internal.KnowledgeGraph.LocalizedCaption(Token = "DataModel_NodeAlignmentTop")]
    Top,
    [ArcGIS.Desktop.Internal.KnowledgeGraph.LocalizedCaption(Token = "DataModel_NodeAlignmentRight")]
    Right,
    [ArcGIS.Desktop.Internal.KnowledgeGraph.LocalizedCaption(Token = "DataModel_NodeAlignmentBottom")]
    Bottom,
    [ArcGIS.Desktop.Internal.KnowledgeGraph.LocalizedCaption(Token = "DataModel_NodeAlignmentCenter")]
    Center,
    [ArcGIS.Desktop.Internal.KnowledgeGraph.LocalizedCaption(Token = "DataModel_NodeAlignmentMiddle")]
    Middle,
  }
}
